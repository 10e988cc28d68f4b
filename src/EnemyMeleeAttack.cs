/*
 * Deals repeated melee damage to whatever stage or barrier object the enemy's trigger is touching.
 * Entering such a collider stores it as the target and sets the MeleeAttacking flag and the attack
 * animation. Each frame a timer grows by AttackSpeed per second, and a hit lands each time the
 * timer passes 1. Leaving the collider, or any state that blocks attacking, clears the attacking
 * state.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class EnemyMeleeAttack : MonoBehaviour
{
    [SerializeField] private float attackStrength;
    [SerializeField] private float attackSpeed;

    private EnemyCore enemyCore;
    private IDamageable currentTarget;
    /// <summary>
    /// Counts seconds scaled by AttackSpeed; with AttackSpeed 2, a hit lands about every half
    /// second. Any excess above 1 is dropped when the timer resets.
    /// </summary>
    private float attackSpeedTimer;
    
    /// <summary>
    /// The level bonus is sqrt(level) / 6, so level 9 adds 0.5 and level 36 adds 1.
    /// </summary>
    private const float baseDamageMultiplier = 1f / 6;

    public float AttackStrength
    {
        get => attackStrength;
        set => attackStrength = value;
    }

    public float AttackSpeed
    {
        get => attackSpeed;
        set => attackSpeed = value;
    }

    private void Awake()
    {
        enemyCore = GetComponent<EnemyCore>();
        // Awake runs once per object, so re-enabling a pooled enemy does not stack this bonus.
        attackStrength += GetAttackDamageLevelMultiplier();
    }

    private void OnEnable()
    {
        currentTarget = null;
    }

    private void Update()
    {
        if (!CanAttack())
        {
            // Runs every frame while attacking is blocked, so the flag and the animator bool stay
            // cleared.
            SetEnemyIntoAttackingState(false);
            return;
        }

        attackSpeedTimer += Time.deltaTime * AttackSpeed;

        if (attackSpeedTimer > 1)
        {
            attackSpeedTimer = 0;
            Attack();
        }
    }

    private bool CanAttack()
    {
        // Attacking is blocked while fading or dying, under any special effect, without a target,
        // or while caught in a bubble or seeking an autograph.
        return !enemyCore._EnemyAI.IsFadingOrDying() && !enemyCore._EnemyAI.HasAnySpecialEffects()
                                                     && currentTarget != null && 
            !enemyCore._EnemyAI.GetAIFlagsOR(
            EnemyAIBase.Modifiers.CaughtInBubble, EnemyAIBase.Modifiers.SeekingAutograph);
    }

    private void Attack()
    {
        SoundManager.instance.PlaySoundEnemyAttack();
        currentTarget.TakeHitFromAnEnemy(attackStrength);
    }

    private float GetAttackDamageLevelMultiplier()
    {
        return Mathf.Sqrt(Unlock.numberLevelStatic) * baseDamageMultiplier;
    }

    private void SetEnemyIntoAttackingState(bool isAttacking)
    {
        enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.MeleeAttacking, isAttacking);
        enemyCore._Animator.SetBool("attack", isAttacking);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (CheckTag(collider))
        {
            SetEnemyIntoAttackingState(true);
            // When several tagged colliders overlap, the last one entered becomes the target, and
            // leaving any of them clears the target.
            currentTarget = collider.GetComponent<IDamageable>();
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (CheckTag(collider))
        {
            SetEnemyIntoAttackingState(false);
            currentTarget = null;
        }
    }

    private static bool CheckTag(Collider2D collider)
    {
        return collider.CompareTag("Stage") || collider.CompareTag("Barriers") || collider.CompareTag("BARRIERS ARMOR");
    }
}
