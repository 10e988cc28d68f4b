/*
 * On leaving its state, deactivates the parent of the animated object.
 */
using UnityEngine;

public class SMBMapPadlock : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.transform.parent.gameObject.SetActive(false);
    }
}
