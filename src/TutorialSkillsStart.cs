/*
 * Animator state behaviour on the tutorial object: entering its state shows the skills-panel
 * message and leaving it shows how to use skills, both through the TutorialManager on the same
 * GameObject.
 */
using UnityEngine;

public class TutorialSkillsStart : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().StartSkillsTutorial();
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().HowToUseSkills();
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
