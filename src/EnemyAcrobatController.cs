/*
 * Lets the acrobat pick up a land enemy and carry it. It chooses a random enemy that can be picked
 * up, catches it when their colliders touch during the TryingToPickup state, and parents it under
 * the acrobat so it rides the swing. After 0.2 to 0.45 seconds it restores the enemy. On death it
 * may drop a pooled basket cover, hides both ropes and releases any carried enemy.
 */
using System.Collections;
using UnityEngine;

public class EnemyAcrobatController : EnemyControllerBase
{
    [SerializeField]
    private SpriteRenderer swingRopeRenderer1;
    [SerializeField]
    private SpriteRenderer swingRopeRenderer2;

    [SerializeField]
    private GameObject basketCoverPrefab;

    private LandEnemyController targetEnemy;
    private Transform originalEnemyParent;

    private EnemyAcrobatAI enemyAcrobatAI;

    protected override void Awake()
    {
        base.Awake();

        enemyAcrobatAI = GetComponent<EnemyAcrobatAI>();

        Pool.instance.RegisterObjectPrefab(basketCoverPrefab, 1);
    }

    public LandEnemyController TryToGetTargetEnemy()
    {
        // This is cleared before the search so that a failed search leaves no old target for
        // OnTriggerEnter2D to match.
        LandEnemyController[] landEnemies = FindObjectsOfType<LandEnemyController>();
        targetEnemy = null;
        if(landEnemies.Length == 0)
        {
            return null;
        }

        // The search starts at a random index and wraps around, checking each enemy once: with 3
        // enemies and a start of 2, it checks 2, then 0, then 1, and returns null if none can be
        // picked up.
        int rnd = Random.Range(0, landEnemies.Length);
        for(int i = 0; i < landEnemies.Length; i++)
        {
            if(landEnemies[rnd].CanBePickedUp())
            {
                targetEnemy = landEnemies[rnd];
                return targetEnemy;
            }

            rnd++;
            if (rnd >= landEnemies.Length) rnd = 0;
        }

        return null;
    }

    private IEnumerator WaitToReleaseEnemy()
    {
        float timeToRelease = Random.Range(0.2f, 0.45f);
        yield return new WaitForSeconds(timeToRelease);
        ReleaseEnemy();
    }

    private void CatchEnemy()
    {
        // The old parent is saved so that ReleaseEnemy can put the enemy back where it was in the
        // hierarchy.
        originalEnemyParent = targetEnemy.transform.parent;
        targetEnemy.GetComponent<EnemyAIBase>().SetAIFlag(EnemyAIBase.Modifiers.PickedByAcrobat, true);
        targetEnemy.GetComponent<Collider2D>().enabled = false;
        // Parenting under the acrobat makes the enemy follow the swing rotation. Its own collider
        // is disabled so it stops taking part in collisions while carried.
        targetEnemy.transform.parent = transform;

        // Leaving TryingToPickup stops OnTriggerEnter2D from catching a second time during the
        // same swing.
        enemyAcrobatAI.acrobatState = EnemyAcrobatAI.AcrobatState.SwingingWithPickup;
    }

    public void ReleaseEnemy()
    {
        if(targetEnemy != null)
        {
            targetEnemy.GetComponent<EnemyAIBase>().SetAIFlag(EnemyAIBase.Modifiers.PickedByAcrobat, false);
            targetEnemy.GetComponent<Collider2D>().enabled = true;
            targetEnemy.transform.parent = originalEnemyParent;
            // The rotation is reset because the enemy picked up the acrobat's rotation while it
            // was parented.
            targetEnemy.transform.rotation = Quaternion.identity;
        }

        // The state is set even when no enemy is held, which returns the acrobat to a plain swing.
        enemyAcrobatAI.acrobatState = EnemyAcrobatAI.AcrobatState.IdleSwinging;
    }

    public void DropBasketCover()
    {
        Vector3 acrobatPos = GetComponent<EnemyAcrobatMovement>().SpawnPoint;

        var basketCover = Pool.instance.DrawObjectInstanceFromPool(basketCoverPrefab);
        basketCover.transform.position = acrobatPos;
        basketCover.GetComponent<ThrowableProjectile>().SetFreeFalling();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Catching happens only during a pickup swing and only once a target has been chosen.
        if (targetEnemy == null || enemyAcrobatAI.acrobatState != EnemyAcrobatAI.AcrobatState.TryingToPickup)
            return;

        // CanBePickedUp is checked again because the enemy's state may have changed since it was
        // chosen.
        if (collision.transform == targetEnemy.transform && targetEnemy.CanBePickedUp())
        {
            CatchEnemy();
            StartCoroutine(WaitToReleaseEnemy());
        }
    }

    #region EnemyControllerBase implementation

    public override void PlayerKillsEnemy()
    {
        // This check must come before ReleaseEnemy, which sets the state to IdleSwinging;
        // otherwise the basket would never drop.
        if (enemyAcrobatAI.acrobatState == EnemyAcrobatAI.AcrobatState.SwingingWithSnakes)
        {
            DropBasketCover();
        }

        swingRopeRenderer1.enabled = false;
        swingRopeRenderer2.enabled = false;

        enemyCore.StartDying();
        enemyCore.InformManagersOfDeath();
        ReleaseEnemy();
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0f, float recoilPower = 0f, float slowdownPercentageRatio = 0f)
    {
        // Hits on a dead acrobat are ignored, so PlayerKillsEnemy runs only once from projectiles.
        if (!enemyCore.IsAlive())
            return;

        enemyCore.EnemyWasHit(projectileDamage);

        if (enemyCore._EnemyHealth.ShouldEnemyDie())
            PlayerKillsEnemy();
    }

    /// <summary>
    /// Thunder kills the acrobat outright, whatever the damage or stun time.
    /// </summary>
    public override void StruckWithThunder(float damage, float stunTime)
    {
        PlayerKillsEnemy();
    }
    #endregion
}
