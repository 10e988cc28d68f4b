/*
 * Shows the good-job message when this state starts and finishes the whole tutorial when it ends,
 * both through the TutorialManager on the animated object.
 */
using UnityEngine;

public class TutorialGoodJobSMB : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().ShowGoodJobInformation();
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().FinishWholeTutorial();
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
