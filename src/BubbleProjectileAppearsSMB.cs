/*
 * Marks the animated object's BubbleProjectile as ready once the animator leaves this appearance
 * state.
 */
using UnityEngine;

public class BubbleProjectileAppearsSMB : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<BubbleProjectile>().IsReady = true;
    }
}
