/*
 * Adds a pull toward a landed autograph on top of an enemy's usual movement. It subscribes to the
 * static Autograph events while enabled. When a landed autograph is found, it records the
 * autograph's position, turns the sprite and sets SeekingAutograph. Each frame, while that flag is
 * set and the enemy is neither melee attacking nor immobilized, it adds a step toward the
 * autograph to enemyCore.deltaPosition. When the autograph disappears, the flag is cleared.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyCore))]
public class EnemyAutographMovement : MonoBehaviour
{
    Autograph autograph;

    EnemyCore enemyCore;

    Vector3 autographPosition;

    float autographMovementSpeed;
    const float speedMultiplier = 1.2f;

    void Start()
    {
        enemyCore = GetComponent<EnemyCore>();
        // The speed is fixed once at Start: a move speed of 2 gives 2.4.
        autographMovementSpeed = enemyCore._EnemyMovement.CurrentMoveSpeed * speedMultiplier;
    }

    protected virtual void OnEnable()
    {
        // Unsubscribing in OnDisable keeps the static events from calling disabled enemies.
        AssignAutographActions();
        // A check is made at once, so an enemy enabled after the autograph has landed is still
        // attracted.
        AutographAppeared();

        // If no autograph is found, this returns false before enemyCore is read.
        if (ShouldFlipRenderer())
        {
            enemyCore._EnemyRenderer.FlipEnemySprite(1f);
        }
    }

    private void OnDisable()
    {
        RemoveAutographActions();
    }

    void Update()
    {
        if (CanMoveToAutograph())
        {
            MoveEnemyIntoAutographDirection();
            enemyCore._EnemyRenderer.UpdateLayer();
        }
    }

    void MoveEnemyIntoAutographDirection()
    {
        // The z value is dropped from the current position so that the direction lies in the x-y
        // plane. The direction is normalized, so each step is autographMovementSpeed times
        // deltaTime, for example 2.4 × 0.02 = 0.048.
        enemyCore.deltaPosition += (autographPosition - new Vector3(transform.position.x, transform.position.y, 0)).normalized * autographMovementSpeed * Time.deltaTime;
    }

    void AutographAppeared()
    {
        autograph = FindObjectOfType<Autograph>();
        // Only a landed autograph attracts enemies. Otherwise the field is cleared, so
        // ShouldFlipRenderer returns false.
        if (autograph && autograph.HasLanded)
        {
            SetAutograph();
        }
        else
        {
            autograph = null;
        }
    }

    void AutographDisappeared()
    {
        // Dying or fading enemies are left alone, so their sprite and flags do not change.
        if (!enemyCore._EnemyAI.IsFadingOrDying())
        {
            enemyCore._EnemyRenderer.FlipEnemySprite(1f);
            enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.SeekingAutograph, false);
        }
    }

    void AssignAutographActions()
    {
        Autograph.AutographDropped += AutographAppeared;
        Autograph.AutographDie += AutographDisappeared;
    }

    void RemoveAutographActions()
    {
        Autograph.AutographDropped -= AutographAppeared;
        Autograph.AutographDie -= AutographDisappeared;
    }

    protected virtual void SetAutograph()
    {
        // The position is read once, so the pull targets the autograph's position at the time it
        // was found.
        autographPosition = autograph.transform.position;

        // OnEnable runs before Start on the first enable, so enemyCore may still be unset at this
        // point.
        if (enemyCore == null)
        {
            enemyCore = GetComponent<EnemyCore>();
        }

        // The sprite is turned using the horizontal offset from the autograph.
        enemyCore._EnemyRenderer.FlipEnemySprite(transform.position.x - autographPosition.x);
        enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.SeekingAutograph, true);
        // The achievement counter goes up once for each enemy attracted.
        Achievements.IncrementEnemiesAttractedToAutograph();
        AchievementsManager.CheckAttractEnemiesToAutographAchievement();
    }

    protected virtual bool CanMoveToAutograph()
    {
        return enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.SeekingAutograph) &&
            !enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.MeleeAttacking) && !enemyCore._EnemyAI.IsImmobilized();
    }

    protected bool ShouldFlipRenderer()
    {
        return autograph != null && !enemyCore._EnemyAI.IsFadingOrDying() && !enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.CaughtInBubble);
    }
}
