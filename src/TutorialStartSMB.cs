/*
 * Shows the tutorial welcome message when its animator state exits, through the TutorialManager on
 * that GameObject.
 */
using UnityEngine;

public class TutorialStartSMB : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().ShowWelcomeMessage();
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
