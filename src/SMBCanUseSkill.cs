/*
 * On entering its state, has the object's TutorialManager unlock the skill slot.
 */
using UnityEngine;

public class SMBCanUseSkill : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<TutorialManager>().UnlockSkillSlot();
    }
}
