/*
 * Stops a land enemy for the length of a state. Entry saves its move speed and sets it to zero,
 * and exit puts the saved speed back.
 */
using UnityEngine;

public class SMGLockMovement : StateMachineBehaviour
{
    private float cachedMoveSpeed;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        LandEnemyMovement enemyMovement = animator.GetComponent<LandEnemyMovement>();
        cachedMoveSpeed = enemyMovement.CurrentMoveSpeed;

        enemyMovement.CurrentMoveSpeed = 0;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.GetComponent<LandEnemyMovement>().CurrentMoveSpeed = cachedMoveSpeed;
    }
}
