/*
 * On leaving its state, puts the object's EnemyCore into its fading state.
 */
using UnityEngine;

public class SMBFadeEnemy : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<EnemyCore>().SetToFading();
    }
}
