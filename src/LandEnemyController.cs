/*
 * How an enemy that walks on the ground reacts to the player. A kill ends a drummer stun, starts
 * dying and informs the managers, which pay the money and drop the enemy from the active list. A
 * hit damages it and then kills it or applies the hit's slowdown, recoil and time stop. Thunder is
 * a hit that stuns for the thunder's stun time. The acrobat may pick it up while it is alive, free
 * of effects and not made unpickable with CanBePickedUpToggle.
 */
using UnityEngine;

public class LandEnemyController : EnemyControllerBase
{
    [SerializeField] protected EnemyType enemyType;

    protected LandEnemyMovement landEnemyMovement;

    private bool canBePickedUpToggle = true;

    public bool CanBePickedUpToggle
    {
        get { return canBePickedUpToggle; }
        set { canBePickedUpToggle = value; }
    }

    #region Unity methods
    protected override void Awake()
    {
        base.Awake();
        landEnemyMovement = GetComponent<LandEnemyMovement>();
    }
    #endregion

    #region Methods
    public bool CanBePickedUp()
    {
        return canBePickedUpToggle && enemyCore.IsAlive() && !enemyCore._EnemyAI.HasAnySpecialEffects();
    }

    protected void HandleSlowdown(float slowdownPercentageRatio)
    {
        enemyCore._EnemyMovement.CurrentMoveSpeed /= 1 + slowdownPercentageRatio;
    }

    protected void HandleRecoil(float recoilPower)
    {
        if (recoilPower > 0)
            landEnemyMovement.PushBack(recoilPower);
    }

    protected void HandleTimeStop(float timeStop)
    {
        StunEnemyWithProjectile(timeStop);
    }
    #endregion

    #region EnemyControllerBase implementation
    public override void PlayerKillsEnemy()
    {
        landEnemyMovement.SetStunned(false);
        enemyCore.StartDying();
        enemyCore.InformManagersOfDeath();
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, float recoilPower = 0, float slowdownPercentageRatio = 0)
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
            HandleSlowdown(slowdownPercentageRatio);
            HandleRecoil(recoilPower);
            HandleTimeStop(timeStop);
        }
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        ProjectileHitEnemy(damage, stunTime);
    }
    #endregion
}
