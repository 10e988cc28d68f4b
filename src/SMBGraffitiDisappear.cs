/*
 * On leaving its state, hides an enemy that is still alive and moves it by a random offset.
 */
using UnityEngine;

public class SMBGraffitiDisappear : StateMachineBehaviour
{    
    /// <summary>
    /// Fetched on the first exit and reused afterwards.
    /// </summary>
    private EnemyCore enemyCore;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemyCore == null)
        {
            enemyCore = animator.GetComponent<EnemyCore>();
        }

        // A dead enemy is left where it is and stays visible.
        if (enemyCore.IsAlive())
        {
            enemyCore._EnemyRenderer.SetRenderersEnabled(false);
            animator.transform.position += (Vector3)ExtensionMethods.GetRandomVector(1f);
        }
    }
}
