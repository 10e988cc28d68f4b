/*
 * Splits into a separate dog and hooligan, both drawn from the pool at their spawn points, and
 * then deactivates itself. The split happens at most once per enable. It is triggered by reaching
 * an x below 1, a projectile that leaves it alive below 60% health, any surviving thunder strike,
 * or a kill, which replaces normal death.
 */
using UnityEngine;

public class EnemyHooliganWithDogController : LandEnemyController
{
    [Header("The dog...")]
    [SerializeField] private Transform dogSpawnPosition;
    [SerializeField] private GameObject dogPrefab;

    [Header("... and his human")]
    [SerializeField] private Transform hooliganSpawnPosition;
    [SerializeField] private GameObject hooliganPrefab;

    private bool hasAlreadyReleasedTheDog;
    private const float minXCoordinate = 1f;

    protected override void Awake()
    {
        base.Awake();
        Pool.instance.RegisterObjectPrefab(dogPrefab, 1);
        Pool.instance.RegisterObjectPrefab(hooliganPrefab, 1);
    }

    void OnEnable()
    {
        this.hasAlreadyReleasedTheDog = false;
    }

    void FixedUpdate()
    {
        if (transform.position.x < minXCoordinate)
        {
            ReleaseDogAndDeactivate();
        }
    }


    private void ReleaseDogAndDeactivate()
    {
        if (hasAlreadyReleasedTheDog)
            return;

        hasAlreadyReleasedTheDog = true;
        var bufDog = Pool.instance.DrawObjectInstanceFromPool(dogPrefab);
        bufDog.transform.position = dogSpawnPosition.position;

        var bufHooligan = Pool.instance.DrawObjectInstanceFromPool(hooliganPrefab);
        bufHooligan.transform.position = hooliganSpawnPosition.position;
        // The stun indicator is turned off before the object is deactivated.
        GetComponent<EnemyMovementBase>().TurnStunPointerOff();
        gameObject.SetActive(false);
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, float recoilPower = 0, float slowdownPercentageRatio = 0f)
    {
        // Recoil is passed as 0, so projectiles never knock the pair back.
        base.ProjectileHitEnemy(projectileDamage, timeStop, 0, slowdownPercentageRatio);

        if (!enemyCore.IsAlive())
            return;

        // For example, a hit that leaves HealthRatio at 0.55 splits it; one that leaves 0.6 does
        // not.
        if (enemyCore._EnemyHealth.HealthRatio < 0.6f)
        {
            ReleaseDogAndDeactivate();
        }
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        base.StruckWithThunder(damage, stunTime);

        if (!enemyCore.IsAlive())
            return;

        ReleaseDogAndDeactivate();
        
    }

    public override void PlayerKillsEnemy()
    {
        ReleaseDogAndDeactivate();
    }
}
