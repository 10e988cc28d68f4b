/*
 * Entering this state switches the TutorialManager over to the normal game.
 */
using UnityEngine;

public class TutorialFinishSMB : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<TutorialManager>().StartNormalGame();
    }
}
