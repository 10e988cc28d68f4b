/// <summary>
/// Handles a projectile hit on a living juggler. It stops the juggler's running coroutines, applies
/// the damage, and resets the throw cycle so the juggler heads for a random point. A clown also
/// gets a random hit colour. A lethal hit goes to PlayerKillsEnemy; otherwise slowdown, recoil and
/// time stop are applied in that order.
/// </summary>
public class EnemyJugglerController : LandEnemyController
{
    private EnemyJugglerMovement enemyJugglerMovement;

    protected override void Awake()
    {
        base.Awake();
        enemyJugglerMovement = GetComponent<EnemyJugglerMovement>();
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0,
        float recoilPower = 0, float slowdownPercentageRatio = 0)
    {
        if (!enemyCore.IsAlive())
        {
            return;
        }


        StopAllCoroutines();

        enemyCore.EnemyWasHit(projectileDamage);
        enemyJugglerMovement.ResetJuggler();

        if (enemyType == EnemyType.Clown)
        {
            enemyCore._EnemyRenderer.colorGetHit = ExtensionMethods.GetClownRandomColor();
        }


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
