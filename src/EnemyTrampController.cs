/*
 * Ignores projectile hits while the tramp is sleeping, coming up or returning to the bench. On a
 * kill it also ends the tramp game event found in the scene and counts the tramp contract goal.
 */
using UnityEngine;

public class EnemyTrampController : LandEnemyController
{
    private bool CanBeHit()
    {
        var enemyState = GetComponent<EnemyTrampAI>().trampState;

        return enemyState != EnemyTrampAI.TrampState.Sleeping
            && enemyState != EnemyTrampAI.TrampState.ComingUp
            && enemyState != EnemyTrampAI.TrampState.ReturningToBench;
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, 
        float recoilPower = 0, float slowdownPercentageRatio = 0)
    {
        if (CanBeHit())
        {
            base.ProjectileHitEnemy(projectileDamage, timeStop, recoilPower, slowdownPercentageRatio);
        }
    }

    public override void PlayerKillsEnemy()
    {
        base.PlayerKillsEnemy();
        FindObjectOfType<GameEventTrampController>().FinishEvent();
        Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.KillTramp, true);
    }
}
