/*
 * Base for how an enemy reacts to player actions. Subclasses implement kills, projectile hits and
 * thunder. This class supplies a shared stun: it tints the enemy, marks it RedStunned and freezes
 * its animator for a set time, then restores them. Only one stun coroutine is kept, so a new stun
 * restarts the timer.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Represents the enemy's responses to each player's action.
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(EnemyCore))]
public abstract class EnemyControllerBase : MonoBehaviour
{
    protected EnemyCore enemyCore;
    protected Coroutine stunCoroutine;

    #region Unity methods
    protected virtual void Awake()
    {
        enemyCore = GetComponent<EnemyCore>();
    }
    #endregion

    #region Methods
    /// <summary>
    /// Starts the stun coroutine.
    /// </summary>
    public virtual bool StunEnemyWithProjectile(float enemyStunTime)
    {
        // Fading, dying or inactive enemies are not stunned, and the caller gets false; a
        // coroutine cannot start on an inactive object.
        if (enemyCore.IsAlive() && gameObject.activeSelf)
        {
            // Stopping the running stun lets the new duration replace the time left, so an earlier
            // stun cannot end this one early.
            if (stunCoroutine!= null)
                StopCoroutine(stunCoroutine);
            
            stunCoroutine = StartCoroutine(StunCoroutine(enemyStunTime));
            return true;
        }

        return false;
    }

    /// <summary>
    /// A false moving state sets RedStunned and a true one clears it.
    /// </summary>
    protected void ShortEnemyHitAnimation(bool currentEnemyMovingState, Color currentEnemyColor, float currentAnimatorSpeed)
    {
        enemyCore._EnemyRenderer.UpdateLayer();
        enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.RedStunned, !currentEnemyMovingState);
        enemyCore._EnemyRenderer.SetRenderersColor(currentEnemyColor);

        // The animator speed changes only when no drummer stun, bubble, charm or acrobat pick
        // holds it, so the end of a red stun cannot unfreeze an enemy frozen by another effect.
        if (!enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.StunnedByDrummer) &&
            !enemyCore._EnemyAI.HasAnySpecialEffects())
        {
            enemyCore._Animator.speed = currentAnimatorSpeed;
        }
    }
    #endregion

    #region Coroutines
    protected virtual IEnumerator StunCoroutine(float enemyStunTime)
    {
        EnemyRendererManager enemyRenderer = enemyCore._EnemyRenderer;
        enemyRenderer.UpdateLayer();
        ShortEnemyHitAnimation(false, enemyRenderer.colorGetHit, 0f);
        
        yield return new WaitForSeconds(enemyStunTime);
        
        ShortEnemyHitAnimation(true, enemyRenderer.colorNormal, 1f);
    }
    #endregion

    #region Public abstract methods
    public abstract void PlayerKillsEnemy();
    public abstract void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, float recoilPower = 0, float slowdownPercentageRatio = 0);
    public abstract void StruckWithThunder(float damage, float stunTime);
    #endregion
}
