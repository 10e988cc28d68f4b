/*
 * Shared hit and trigger handling for vehicle enemies. On enable the vehicle joins the repelling
 * list, and a kill removes it. Touching a special-skill barrier deals 1000 to the barrier and
 * stops the vehicle. Touching the subclass's named stop trigger runs OnTriggerAction. Projectile
 * hits deal damage and stun, then divide move speed by time stop, recoil and slowdown in turn.
 */
using UnityEngine;

public abstract class EnemyVehicleControllerBase : EnemyControllerBase
{
    [SerializeField] private bool randomColorize;

    /// <summary>
    /// Subclasses set both of these; OnTriggerAction is invoked directly when the named stop
    /// trigger is touched.
    /// </summary>
    protected System.Action OnTriggerAction;
    protected string        onStopTriggerName;

    private const float crowdDiverDamage = 5f;

    private void OnEnable()
    {
        EnemyConstraintsAndRepelling.others.Add(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Barriers")
            && collision.GetComponent<Barriers>().IsSpecialSkill)
        {
            collision.GetComponent<IDamageable>().TakeHitFromAnEnemy(1000);
            enemyCore._EnemyMovement.CurrentMoveSpeed = 0;
        }

        if (collision.name == onStopTriggerName)
        {
            OnTriggerAction();
        }
        else if (collision.name == "Guitarist")
        {
            // Passes half the current health, but at least 5. For example, 30 health passes 15,
            // and 6 health passes 5.
            enemyCore._EnemyHealth.UpdateEnemyHealth(
                Mathf.Max(enemyCore._EnemyHealth.CurrentHealthPoints * 0.5f, crowdDiverDamage));
        }
    }

    public override void PlayerKillsEnemy()
    {
        // Resets animator speed to 1 before StartDying and informing the managers.
        enemyCore._Animator.speed = 1;
        EnemyConstraintsAndRepelling.others.Remove(gameObject);
        enemyCore.StartDying();

        enemyCore.InformManagersOfDeath();
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0,
        float recoilPower = 0, float slowdownPercentageRatio = 0)
    {
        if (!enemyCore.IsAlive())
        {
            return;
        }

        enemyCore.EnemyWasHit(projectileDamage);

        if (randomColorize)
        {
            enemyCore._EnemyRenderer.colorGetHit = ExtensionMethods.GetClownRandomColor();
        }

        StunEnemyWithProjectile(timeStop);

        if (enemyCore._EnemyHealth.ShouldEnemyDie())
        {
            PlayerKillsEnemy();
        }
        else
        {
            // Example: speed 4 with timeStop 1, recoil 0 and slowdown 0.25 becomes 4 / 2 / 1 /
            // 1.25 = 1.6.
            enemyCore._EnemyMovement.CurrentMoveSpeed /= 1 + timeStop;
            enemyCore._EnemyMovement.CurrentMoveSpeed /= 1 + recoilPower;
            enemyCore._EnemyMovement.CurrentMoveSpeed /= 1          + slowdownPercentageRatio;
        }
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        if (!enemyCore.IsAlive())
        {
            return;
        }

        // Routes thunder through the projectile path with damage only, then sets speed to 0
        // regardless of the hit's outcome.
        ProjectileHitEnemy(damage);
        enemyCore._EnemyMovement.CurrentMoveSpeed = 0;
    }
}
