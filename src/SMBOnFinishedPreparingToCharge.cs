/*
 * On leaving its state, switches the object's EnemyGhostAI state to Charging.
 */
using UnityEngine;

public class SMBOnFinishedPreparingToCharge : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<EnemyGhostAI>().ghostState = EnemyGhostAI.GhostState.Charging;
    }
}
