/*
 * Combines the appear and disappear steps in one behaviour. The flag appeared chooses what leaving
 * the state does: start walking, or hide a living enemy and shift it to a random nearby spot.
 */
using UnityEngine;

public class SMBGraffitiMan : StateMachineBehaviour
{
    public bool appeared;
    /// <summary>
    /// Cached on the first exit.
    /// </summary>
    private EnemyCore enemyCore;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemyCore == null)
        {
            enemyCore = animator.GetComponent<EnemyCore>();
        }

        if (appeared)
        {
            animator.GetComponent<EnemyGraffitiManAI>().SetWalking();
        }
        else
        {
            if (enemyCore.IsAlive())
            {
                enemyCore._EnemyRenderer.SetRenderersEnabled(false);
                animator.transform.position += (Vector3)ExtensionMethods.GetRandomVector(1f);
            }
        }
    }
}
