/*
 * Deactivates the animated object itself when its state is left.
 */
using UnityEngine;

public class SMBDeactivateOnExit : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false);
    }
}
