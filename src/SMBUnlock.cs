/*
 * On leaving its state, logs a message and deactivates the animated object.
 */
using UnityEngine;

public class SMBUnlock : StateMachineBehaviour 
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("unlock on state exit");
        animator.gameObject.SetActive(false);
    }
}
