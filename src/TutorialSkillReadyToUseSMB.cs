/*
 * Entering this state tells the TutorialManager on the animated object that the skill is ready to
 * use.
 */
using UnityEngine;

public class TutorialSkillReadyToUseSMB : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().SkillReadyToUse();
    }
}
