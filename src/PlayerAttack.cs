/*
 * Animator state behaviour with an empty exit hook and a protected clone field.
 */
using UnityEngine;

public class PlayerAttack : StateMachineBehaviour {

    protected GameObject clone;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
