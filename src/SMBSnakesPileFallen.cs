/*
 * On leaving its state, makes the SnakesPile release its snakes.
 */
using UnityEngine;

public class SMBSnakesPileFallen : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<SnakesPile>().SpawnSnakes();
    }
}
