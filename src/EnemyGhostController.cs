/// <summary>
/// Kills the ghost through the core's dying and manager notification, and also counts a KillUndead
/// contract goal. A projectile that hits a live ghost applies damage. If health runs out the ghost
/// dies; otherwise slowdown, recoil and time stop are applied in that order.
/// </summary>
public class EnemyGhostController : LandEnemyController
{
    public override void PlayerKillsEnemy()
    {
        enemyCore.StartDying();
        enemyCore.InformManagersOfDeath();
        Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.KillUndead, false);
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
            HandleSlowdown(slowdownPercentageRatio);
            HandleRecoil(recoilPower);
            HandleTimeStop(timeStop);
        }
    }
}
