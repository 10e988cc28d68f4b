/*
 * On leaving its state, makes the juggler throw a projectile.
 */
using UnityEngine;

public class SMBJugglerAttack : StateMachineBehaviour
{
    /// <summary>
    /// Looked up once on the first exit, then reused for every throw.
    /// </summary>
    private EnemyJugglerAttack enemyJugglerAttack;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemyJugglerAttack == null)
        {
            enemyJugglerAttack = animator.gameObject.GetComponent<EnemyJugglerAttack>();
        }
        enemyJugglerAttack.ThrowProjectile();
    }

}
