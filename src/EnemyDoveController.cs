/*
 * Routes hits on the dove to EnemyDoveAI, where a kill or any thunder strike calls Die at once. A
 * projectile that leaves the dove alive stuns it and puts it back into FlyingToPoint, cancelling
 * any nosedive in progress. Hits on a dead dove are ignored.
 */
using UnityEngine;

public class EnemyDoveController : EnemyControllerBase
{
    private EnemyDoveAI enemyDoveAI;

    protected override void Awake()
    {
        base.Awake();
        enemyDoveAI = GetComponent<EnemyDoveAI>();
    }

    public override void PlayerKillsEnemy()
    {
        enemyDoveAI.Die();
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, float recoilPower = 0, float slowdownPercentageRatio = 0f)
    {
        if (!enemyCore.IsAlive())
            return;

        enemyCore.EnemyWasHit(projectileDamage);

        if (enemyCore._EnemyHealth.ShouldEnemyDie())
        {
            PlayerKillsEnemy();
        }
        else
        {
            StunEnemyWithProjectile(timeStop);
            enemyDoveAI.doveState = EnemyDoveAI.DoveState.FlyingToPoint;
        }
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        enemyDoveAI.Die();
    }
}
