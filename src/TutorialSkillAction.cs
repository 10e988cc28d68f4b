/*
 * Entering this state starts the tutorial's skills action through the TutorialManager on the
 * animated object.
 */
using UnityEngine;

public class TutorialSkillAction : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().StartSkillsAction();
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }
}
