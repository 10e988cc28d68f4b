/*
 * Handles a flying cannon man's collisions. When it hits the stage or the barriers, it damages
 * that object through IDamageable, plays the hit animation, disables its own collider and stops
 * flying. Touching an object named Guitarist kills it instead. A projectile hit that empties its
 * health also kills it, and thunder kills it outright.
 */
using UnityEngine;

public class EnemyCannonManController : EnemyControllerBase
{
    [SerializeField]
    private float damage = 10f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (CheckCollider(other))
        {
            other.GetComponent<IDamageable>().TakeHitFromAnEnemy(damage);
            enemyCore._Animator.SetTrigger("hit");
            // Turning off the collider stops any more trigger events, so the stage or barrier
            // takes damage only once.
            enemyCore._Collider2D.enabled = false;
            // Clearing IsFlying makes CanMove return false, so the movement stops adding flight
            // steps.
            GetComponent<EnemyCannonManAI>().IsFlying = false;
        }
        else if(other.name.Equals( "Guitarist" ))
        {
            
            PlayerKillsEnemy();
        }
    }

    bool CheckCollider(Collider2D other)
    {
        return other.CompareTag("Stage") || other.CompareTag("Barriers");
    }

    #region IEnemyController implementation

    public override void PlayerKillsEnemy()
    {
        enemyCore.StartDying();
        enemyCore.InformManagersOfDeath();
        // The body is switched back to Dynamic so that physics takes over after death. The
        // movement sets it to Kinematic on each enable.
        enemyCore._Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0f, float recoilPower = 0f, float slowdownPercentageRatio = 0f)
    {
        // Hits are ignored once it is dead, so it cannot die twice.
        if (!enemyCore.IsAlive())
            return;

        enemyCore.EnemyWasHit(projectileDamage);

        if (enemyCore._EnemyHealth.ShouldEnemyDie())
            PlayerKillsEnemy();
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        PlayerKillsEnemy();
    }
    #endregion
}
