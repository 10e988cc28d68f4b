/*
 * On leaving its state, clears the PlayerController's flag that marks the musician as scared.
 */
using UnityEngine;

public class SMBGotBrave : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<PlayerController>().MusicianIsScared = false;
    }
}
