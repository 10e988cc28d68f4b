/*
 * Makes the hooligan lose his bat, once. This happens after a thunder strike, or a stunning or
 * recoiling projectile, leaves him alive below 30% health while melee attacking. Losing the bat
 * cuts attack strength, speeds up attacks, stops movement and plays the bat break animation. That
 * animation calls SpawnBat, which drops a pooled bat and restores the move speed cached at enable.
 */
using UnityEngine;

public class EnemyHooliganController : LandEnemyController
{
    [SerializeField] private GameObject batPrefab;
    [SerializeField] private Transform batSpawnPosition;
    private bool hasDroppedTheBat;
    private float cachedSpeed;
    private EnemyMovementBase enemyMovement;

    protected override void Awake()
    {
        base.Awake();
        Pool.instance.RegisterObjectPrefab(batPrefab, 1);
        enemyMovement = GetComponent<EnemyMovementBase>();
    }

    void OnEnable()
    {
        hasDroppedTheBat = false;
        cachedSpeed = enemyMovement.CurrentMoveSpeed;
    }

    private void TryToDropTheBat()
    {
        if (CantDropTheBat())
            return;

        ChangeDependentValues();
        hasDroppedTheBat = true;
    }

    private bool CantDropTheBat()
    {
        // For example, HealthRatio 0.25 while MeleeAttacking passes. A ratio of 0.3 or more, a
        // missing melee flag, or an earlier drop blocks it.
        return hasDroppedTheBat || enemyCore._EnemyHealth.HealthRatio >= 0.3f 
            || !enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.MeleeAttacking);
    }

    private void ChangeDependentValues()
    {
        // Attack strength 10 becomes 4, and AttackSpeed 1 becomes 1.4.
        GetComponent<EnemyMeleeAttack>().AttackStrength *= 0.4f;
        GetComponent<EnemyMeleeAttack>().AttackSpeed *= 1.4f;
        enemyCore._Animator.SetTrigger("batBreakEvent");
        enemyCore._Animator.SetBool("hasBat", false);
        enemyMovement.CurrentMoveSpeed = 0f;
    }

    //called from animation
    public void SpawnBat()
    {
        var bufBat = Pool.instance.DrawObjectInstanceFromPool(batPrefab);
        bufBat.transform.position = batSpawnPosition.position;

        enemyMovement.CurrentMoveSpeed = cachedSpeed;
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        base.StruckWithThunder(damage, stunTime);
        if (!enemyCore.IsAlive())
            return;

        TryToDropTheBat();
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, float recoilPower = 0, float slowdownPercentageRatio = 0f)
    {
        base.ProjectileHitEnemy(projectileDamage, timeStop, recoilPower, slowdownPercentageRatio);
        if (!enemyCore.IsAlive())
            return;

        // Any positive recoil or time stop qualifies, for example recoil 0 with timeStop 0.5.
        if(recoilPower + timeStop > 0)
        {
            TryToDropTheBat();
        }
    }
}
