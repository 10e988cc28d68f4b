using System.Collections;
using UnityEngine;

/// <summary>
/// This class represents a projectile fired by musicians,
/// projectiles can be critical, dissolve and have different behaviors
/// when stopped near enemies.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class Projectile : MonoBehaviour
{
    [SerializeField]
    protected float damage;

    /// <summary>
    /// Time amount to stop enemies when hit.
    /// </summary>
    [SerializeField]
    protected float stunTime = 0.2f;

    /// <summary>
    /// Velocity.
    /// </summary>
    [SerializeField]
    protected float projectileVelocity = 10f;

    [SerializeField]
    protected GameObject onHitParticles;

    [SerializeField]
    protected Transform criticalHitAnimation;

    protected Rigidbody2D shotRigidbody;
    protected ParticleSystem projectileParticleSystem;
    protected float criticalChance = 0;
    protected float recoilPower = 0;
    protected float rotationSpeed = -1f;

    protected ObjectFader objectFader;
    protected bool isStopped;
    protected bool hitSomethingAlready;
    protected float currentProjectileVelocity;
    
    protected virtual void Start()
    {
        shotRigidbody = GetComponent<Rigidbody2D>();
        objectFader = gameObject.GetOrAddComponent<ObjectFader>();

        SetBonuses();

        //Make sure that the pool will have enough projectiles to handle the hit animation spawn without instantiating objects on the spot
        if (onHitParticles != null)
            Pool.instance.RegisterObjectPrefab(onHitParticles);
    }

    protected virtual void OnEnable()
    {
        hitSomethingAlready = false;
        isStopped = false;
        currentProjectileVelocity = projectileVelocity;
        GetComponent<Collider2D>().enabled = true;
        GetComponentInChildren<Renderer>().material.color = Color.white;

        projectileParticleSystem = GetComponentInChildren<ParticleSystem>();
        projectileParticleSystem.Clear();
        projectileParticleSystem.Play();

        if (objectFader != null)
            objectFader.Stop();
    }

    protected virtual void Update()
    {
        if(!isStopped)
            shotRigidbody.velocity = transform.up * currentProjectileVelocity;
    }

    private void HandleEffects(bool isCritical)
    {
        //Stop the particle system from moving with the player
        projectileParticleSystem.Stop();

        if (onHitParticles != null)
            AddParticles();

        if (isCritical)
            Instantiate(criticalHitAnimation, new Vector3(gameObject.transform.position.x, gameObject.transform.position.y + 0.8f, gameObject.transform.position.z), transform.rotation);
    }

    private void ProjectileHasHitEnemy(EnemyControllerBase enemy)
    {
        bool isCritical = IsCritical();

        HitEnemy(enemy, isCritical);
        
        shotRigidbody.velocity = Vector2.zero;
        isStopped = true;

        Animator animator = GetComponentInChildren<Animator>();
        if (gameObject.activeSelf && animator)
            GetComponentInChildren<Animator>().SetTrigger("NoteDissolve");

        HandleEffects(isCritical);
    }

    private void AddParticles()
    {
        GameObject particlesAnimation = Pool.instance.DrawObjectInstanceFromPool(onHitParticles);
        particlesAnimation.transform.position = transform.position + Vector3.back;

        var angle = Mathf.Atan2(this.transform.up.y, this.transform.up.x);
        particlesAnimation.transform.rotation = Quaternion.Euler(Mathf.Rad2Deg * angle, -90, 0);
    }

    /// <summary>
    /// Method called when the projectile hits an enemy.
    /// </summary>
    /// <param name="enemy"></param>
    protected virtual void HitEnemy(EnemyControllerBase enemy, bool isCritical)
    {
        if(isCritical)
            enemy.ProjectileHitEnemy(damage + damage, stunTime, recoilPower);
        else
            enemy.ProjectileHitEnemy(damage, stunTime, recoilPower);
    }

    /// <summary>
    /// Method to check if the hits will be on critical.
    /// </summary>
    /// <returns><c>true</c>, if critical, <c>false</c> otherwise.</returns>
    protected bool IsCritical()
    {
        return UnityEngine.Random.value < criticalChance;
    }

    private void SetBonuses()
    {
        PlayerController player = FindObjectOfType<PlayerController>();
        damage += player.Damage;

        criticalChance = player.CriticalChance;
        recoilPower = player.RecoilPower;
    }

    /// <summary>
    /// Will handle the method feedback to the enemy based on the hit.
    /// </summary>
    /// <param name="time">Time to dispel notes.</param>
    public void SetDissolving(float time)
    {
       StartCoroutine(NoteDissolution(time));
    }

    private IEnumerator NoteDissolution(float time)
    {
        currentProjectileVelocity /= 2;
        projectileParticleSystem.Stop();

        yield return new WaitForSeconds(time);

        isStopped = true;
        GetComponentInChildren<Animator>().SetTrigger("NoteDissolve");

        yield return new WaitForSeconds(time);

        GetComponent<BoxCollider2D>().enabled = false;
    }

    protected virtual void OnTriggerEnter2D(Collider2D other)
    {
        if (!hitSomethingAlready && other.CompareTag("enemy"))
        {
            hitSomethingAlready = true;

            GetComponent<Collider2D>().enabled = false;

            ProjectileHasHitEnemy(other.GetComponent<EnemyControllerBase>());
        }
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Background") && !isStopped)
        {
            gameObject.SetActive(false);
        }
    }
}
