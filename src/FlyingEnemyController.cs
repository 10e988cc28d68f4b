/*
 * How a flying enemy reacts to the player. A hit damages it and then kills it or stuns it for the
 * hit's time stop. Thunder damages it the same way, and with the movement's
 * thunderStunPropability it also stuns it for the thunder's stun time. Subclasses do the kill.
 */
using UnityEngine;

public abstract class FlyingEnemyController : EnemyControllerBase
{
    protected FlyingEnemyMovement flyingEnemyMovement;

    #region Unity methods
    protected override void Awake()
    {
        base.Awake();
        flyingEnemyMovement = GetComponent<FlyingEnemyMovement>();
    }
    #endregion

    #region EnemyControllerBase implementation
    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, float recoilPower = 0, float slowdownPercentageRatio = 0)
    {
        if (!enemyCore.IsAlive())
            return;

        enemyCore.EnemyWasHit(projectileDamage);

        if (enemyCore._EnemyHealth.ShouldEnemyDie())
            PlayerKillsEnemy();
        else
            StunEnemyWithProjectile(timeStop);
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        bool isStunned = Random.value < flyingEnemyMovement.thunderStunPropability;

        ProjectileHitEnemy(damage, isStunned ? stunTime : 0f);
    }
    #endregion
}
