/*
 * On entering this state, starts the tutorial's skill-usage step on the same object.
 */
using UnityEngine;

public class SkillUSageStartSMB : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().SkillUsage();
    }
}
