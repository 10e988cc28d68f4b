/*
 * Applies the Rock Angel heart charm. For a set time it marks the enemy StunnedByHeart, shows a
 * heart sprite and freezes the animator, then undoes all three. Enemies carrying this component
 * are kept in a static list while they are enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Responsible for applying (and destroying) heart effect by Rock Angel's projectile.
/// </summary>
[RequireComponent(typeof(EnemyCore))]
public sealed class EnemyHeartEffect : MonoBehaviour
{
    /// <summary>
    /// Filled on enable and emptied on disable or destroy, so it lists the enemies with this
    /// component that are currently active.
    /// </summary>
    public static List<GameObject> ActiveFemales = new List<GameObject>();

    [SerializeField] private GameObject heartEffectSprite;
    private EnemyCore enemyCore;

    #region Unity methods
    private void Awake()
    {
        enemyCore = GetComponent<EnemyCore>();
    }

    private void OnEnable()
    {
        ActiveFemales.Add(gameObject);        
    }

    private void OnDisable()
    {
        ActiveFemales.Remove(gameObject);
    }

    private void OnDestroy()
    {
        ActiveFemales.Remove(gameObject);
    }
    #endregion

    #region Public methods
	public void CharmEnemyWithHeart(float stunTime)
	{
        // Dying, fading or bubbled enemies cannot be charmed.
        if (enemyCore._EnemyAI.IsFadingOrDying() ||
			enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.CaughtInBubble))
			return;

        StartCoroutine(HeartEffectCoroutine(stunTime));
	}

	private IEnumerator HeartEffectCoroutine(float stunTime)
    {
        SetHeartEffect(true);
        yield return new WaitForSeconds(stunTime);
        SetHeartEffect(false);
    }

    public void SetHeartEffect(bool setToEnabled)
	{
		// The flag is set even when the sprite is missing, so the charm still affects AI checks.
		enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.StunnedByHeart, setToEnabled);

		if (heartEffectSprite != null)
		{
			heartEffectSprite.SetActive(setToEnabled);

			heartEffectSprite.GetComponent<SpriteRenderer>().sortingOrder = 1100;
		}
        else
        {
            Debug.LogWarning("EnemyHeartEffect::SetHeartEffect: sprite is null!");
        }


		// Ending the charm restarts the animator only when no drummer stun or red stun still holds
		// it frozen.
		if (setToEnabled)
			enemyCore._Animator.speed = 0;
		else if (CanReturnToNormalAnimatorSpeed())
			enemyCore._Animator.speed = 1;
	}

	private bool CanReturnToNormalAnimatorSpeed()
	{
		return !enemyCore._EnemyAI.GetAIFlagsOR(
				EnemyAIBase.Modifiers.StunnedByDrummer,
				EnemyAIBase.Modifiers.RedStunned);
    }
    #endregion
}
