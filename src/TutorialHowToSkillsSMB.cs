/*
 * Entering this state makes the TutorialManager on the animated object show the cooled-down skill.
 */
using UnityEngine;

public class TutorialHowToSkillsSMB : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().ShowCooldownedSkill();
        base.OnStateEnter(animator, stateInfo, layerIndex);
    }
}
