/*
 * On leaving its state, starts the object's EnemyGraffitiManAI walking.
 */
using UnityEngine;

public class SMBGraffitiAppeared : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyGraffitiManAI>().SetWalking();
    }
}
