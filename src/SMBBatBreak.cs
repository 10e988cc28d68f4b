/*
 * On leaving its state, makes the same object's EnemyHooliganController spawn a bat.
 */
using UnityEngine;

public class SMBBatBreak : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<EnemyHooliganController>().SpawnBat();
    }
}
