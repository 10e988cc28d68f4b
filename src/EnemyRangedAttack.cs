/*
 * Lets an enemy throw a pooled projectile. Entering the trigger named ThrowableTrigger, while free
 * of special effects and not seeking an autograph, starts the throw animation with a default 90
 * percent chance and sets Throwing. The animator then calls GoOnAfterThrowing, which ends the
 * throw state and spawns the projectile at the throw point.
 */
using UnityEngine;

/// <summary>
/// Some enemies can throw something from the distance - but actually not everyone - we now.
/// </summary>
[DisallowMultipleComponent]
public class EnemyRangedAttack : MonoBehaviour
{
    [SerializeField]
    public GameObject throwablePrefab;
    [SerializeField]
    public Transform throwPoint;

    private EnemyCore enemyCore;

    [SerializeField]
    private float throwPropability = .9f;

    private void Awake()
    {
        enemyCore = GetComponent<EnemyCore>();
        // The prefab is registered with the pool up front so ThrowProjectile can draw instances
        // later.
        Pool.instance.RegisterObjectPrefab(throwablePrefab, 0);
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name == "ThrowableTrigger" && CanEnemyThrow())
        {
            var probability = UnityEngine.Random.Range(0f, 1f);

            // Random values below 0.9 throw, so with the default setting about nine entries in ten
            // start a throw.
            if (probability < throwPropability)
            {
                enemyCore._Animator.SetBool("throw", true);
                enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.Throwing, true);
            }
        }
    }

    private bool CanEnemyThrow()
    {
        return !(enemyCore._EnemyAI.HasAnySpecialEffects()
            || enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.SeekingAutograph));
    }

    private void ThrowProjectile()
    {
        GameObject newRangedProjectile = Pool.instance.DrawObjectInstanceFromPool(throwablePrefab);
        // The throw point's local offset is added to the enemy position, ignoring rotation and
        // scale.
        newRangedProjectile.transform.position = transform.position + throwPoint.localPosition;
    }

    /// <summary>
    /// Resumes movement after the throw animation and spawns the projectile.
    /// Isn't a coroutine, since it's called by an animator.
    /// </summary>
    public void GoOnAfterThrowing()
    {
        enemyCore._Animator.SetBool("throw", false);
        // The flag and animator bool are cleared before spawning, so the enemy counts as no longer
        // throwing once the projectile exists.
        enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.Throwing, false);

        ThrowProjectile();
    }
}
