/// <summary>
/// On death it clears the stun, starts dying, notifies the managers and sets Fading. Thunder always
/// kills, whatever the damage.
/// </summary>
public class EnemyBunnyController : LandEnemyController
{
    #region EnemyControllerBase implementation

    public override void PlayerKillsEnemy()
    {
        landEnemyMovement.SetStunned(false);
        enemyCore.StartDying();
        enemyCore.InformManagersOfDeath();
        enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.Fading, true);
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        PlayerKillsEnemy();
    }
    #endregion
}
