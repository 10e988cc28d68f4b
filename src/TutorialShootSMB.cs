/*
 * Entering this state starts the tutorial's shooting action through the TutorialManager on the
 * animated object.
 */
using UnityEngine;

public class TutorialShootSMB : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().StartShootingAction();
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }
}
