/*
 * On leaving its state, switches the object's EnemyDoveAI to nosediving.
 */
using UnityEngine;

public class SMBDoveNosedive : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyDoveAI>().SetNosediving();
    }
}
