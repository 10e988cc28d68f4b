/*
 * Moves an object thrown at the stage under hand-applied gravity and spin, and lets musician
 * projectiles turn it back on enemies. It starts in WasThrown: a first note hit stops it so that
 * it only falls, a second sends it right as a counterattack, and a drummer projectile or sonic
 * wave jumps straight to counterattack with triple force. Hitting the stage damages the stage, and
 * hitting an enemy while stopped or counterattacking damages that enemy in proportion to the
 * accumulated note count. OnEnable resets all state, so a deactivated object can be thrown again.
 */
using UnityEngine;

/// <summary>
/// This class represents thrown projectiles, it can be used both as a projectile
/// fired by an enemy and by a musician attack.
/// </summary>
public class ThrowableProjectile : MonoBehaviour
{
    public enum FlyMode
    {
        WasThrown,
        Stopped,
        Counterattacking
    }

    private enum ProjectileType
    {
        Lipstick,
        Tin,
        Other
    }

    [SerializeField]
    private GameObject particlesPrefab;

    [SerializeField]
    private ProjectileType projectileType = ProjectileType.Other;

    /// <summary>
    /// Speed of the rotation of the sprite.
    /// </summary>
    [SerializeField]
    private float baseRotationSpeed = 10f;

    /// <summary>
    /// Damage dealt to the stage, or per deflecting note to an enemy.
    /// </summary>
    [SerializeField]
    private float damage = 1f;

    /// <summary>
    /// Time the enemy will stop. When hit by a musician.
    /// </summary>
    [SerializeField]
    private float noteStopTime = .5f;

    /// <summary>
    /// Updated by hand each frame in Update rather than by a Rigidbody.
    /// </summary>
    private Vector3 velocity;

    /// <summary>
    /// Gravity applied to the bottle.
    /// </summary>
    private Vector3 gravityDrag = new Vector3(0.0f, -6.4f, 0.0f);

    private const int rotationSpeedMultiplier = 50;
    private const float forceMultiplier = 5.1f;

    /// <summary>
    /// Multiplies damage when an enemy is hit: it grows by one for each note that starts a
    /// counterattack and by three for a special projectile.
    /// </summary>
    private int noteDamageAccumulator = 0;
    private FlyMode flyMode;
    private float rotationSpeed;
    private TrailRenderer[] trailRenderers;

    private void Awake()
    {
        trailRenderers = GetComponentsInChildren<TrailRenderer>();
        Pool.instance.RegisterObjectPrefab(particlesPrefab);
    }

    private void OnEnable()
    {
        ClearTrails();

        // Launches up-left at 5.1 units per second on each axis; with gravity of 6.4 it rises for
        // about 0.8 seconds.
        velocity = new Vector3(-forceMultiplier, forceMultiplier);
        flyMode = FlyMode.WasThrown;
        rotationSpeed = baseRotationSpeed;
        noteDamageAccumulator = 0;
    }

    private void Update()
    {
        // Position moves before gravity is added, a plain Euler step.
        transform.position += velocity * Time.deltaTime;
        velocity += gravityDrag * Time.deltaTime;

        // At the default speed of 10 the sprite turns 500 degrees per second; stopping halves this
        // and counterattacks multiply it.
        transform.Rotate(0, 0, rotationSpeed * Time.deltaTime * rotationSpeedMultiplier);
    }

    /// <summary>
    /// The same stop as a first note hit, but no hit is counted.
    /// </summary>
    public void SetFreeFalling()
    {
        flyMode = FlyMode.Stopped;
        velocity = Vector3.zero;
        rotationSpeed /= 2;
    }

    private void ClearTrails()
    {
        for (int i = 0; i < trailRenderers.Length; i++)
        {
            trailRenderers[i].Clear();
        }
    }

    private void AddOnDestructionParticles()
    {
        GameObject particles = Pool.instance.DrawObjectInstanceFromPool(particlesPrefab);
        particles.transform.position = transform.position;
    }

    private void HitEnemy(EnemyControllerBase enemy)
    {
        // Inactive enemies neither take damage nor count toward the deflect goal.
        if (!enemy.isActiveAndEnabled)
            return;
        enemy.ProjectileHitEnemy(noteDamageAccumulator * damage, noteStopTime, .1f);
        Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.DeflectThrowables);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Stage"))
        {
            collider.GetComponent<IDamageable>().TakeHitFromAnEnemy(damage);
            AddOnDestructionParticles();
            gameObject.SetActive(false);
        }
        else if (collider.CompareTag("projectile"))
        {
            // Every note that touches the object counts as a hit and is deactivated, even once the
            // object is already counterattacking.
            AccuracyManager.instance.NotesHit++;

            if (projectileType == ProjectileType.Lipstick)
            {
                Achievements.IncrementLipsticksHit();
                AchievementsManager.CheckHitLipsticksAchievement();
            }

            if (flyMode == FlyMode.WasThrown)
            {
                flyMode = FlyMode.Stopped;
                velocity = Vector3.zero;
                rotationSpeed /= 2;
            }
            else if (flyMode == FlyMode.Stopped)
            {
                flyMode = FlyMode.Counterattacking;
                noteDamageAccumulator++;
                rotationSpeed *= 2;
                // Velocity was zeroed when the object stopped, so its x speed becomes 5.1 while
                // the vertical speed it gained from falling is kept.
                velocity += Vector3.right * forceMultiplier;
            }

            collider.gameObject.SetActive(false);
        }
        else if (CheckSpecialTag(collider))
        {
            // Applies at most once; from WasThrown, the x speed goes from about -5.1 to 10.2.
            if (flyMode != FlyMode.Counterattacking)
            {
                flyMode = FlyMode.Counterattacking;
                rotationSpeed *= 3;
                velocity += Vector3.right * forceMultiplier * 3;
                noteDamageAccumulator += 3;
            }
        }
        else if (collider.CompareTag("enemy"))
        {
            // An object still in WasThrown passes through enemies. One that was only stopped has
            // an accumulator of 0, so it deals 0 damage but still counts toward the goal.
            if (flyMode == FlyMode.Stopped || flyMode == FlyMode.Counterattacking)
            {
                HitEnemy(collider.GetComponent<EnemyControllerBase>());
                AddOnDestructionParticles();
                gameObject.SetActive(false);
            }
        }
    }

    private static bool CheckSpecialTag(Collider2D collider)
    {
        return collider.CompareTag("drummerProjectile") || collider.CompareTag("SonicWave");
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        // Compares the collider's object name, not its tag as the musician projectiles do.
        if (col.name.Equals("Background"))
        {
            gameObject.SetActive(false);
        }
    }
}
