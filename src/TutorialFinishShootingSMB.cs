/*
 * Leaving this state ends the shooting part of the tutorial through the TutorialManager on the
 * animated object.
 */
using UnityEngine;

public class TutorialFinishShootingSMB : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (animator.gameObject.GetComponent<TutorialManager>() == null)
        {
            animator.gameObject.GetComponent<TutorialManager>().FinishShootingTutorial();
        }
        else
        {
            animator.gameObject.GetComponent<TutorialManager>().FinishShootingTutorial();
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }
    }
}
