/*
 * Shows the attack tip when this tutorial state starts and moves on to the shoot-the-enemy
 * information when it ends, both through the TutorialManager on the animated object.
 */
using UnityEngine;

public class TutorialAttackTipSMB : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().ShowAttackTip();
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().ShootEnemyInformation();
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
