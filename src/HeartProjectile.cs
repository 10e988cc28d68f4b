/*
 * Homing projectile that charms female enemies. Start scales the stun time by the guitarist
 * upgrade level and sets the speed. FindActiveEnemy starts at a random entry of
 * EnemyHeartEffect.ActiveFemales and scans around the list for the first enemy CanAffectuateEnemy
 * accepts; that check also sets target. On capture, StunEnemy applies the charm and deactivates
 * the projectile.
 */
using UnityEngine;

public class HeartProjectile : HomingProjectile
{
    #region Fields
    
    /// <summary>
    /// Base stun in seconds; Start raises it by 20 percent per guitarist upgrade, e.g. level 3
    /// gives 4 × 1.6 = 6.4.
    /// </summary>
    private float stunTime = 4;

	#endregion

	#region Unity callbacks

	void Start ()
	{
		stunTime *= 1 + (SavedUnlockedMusicians.instance.currentUpgradeGuitarist * 0.2f);
		speed = 4.5f;
	}	
	
	#endregion

	#region Methods

	private void StunEnemy()
    {
        // The projectile is only deactivated when the charm was applied; otherwise it stays
        // active.
        if (enemyCore != null && enemyCore.gameObject.activeInHierarchy) 
        {
            EnemyHeartEffect enemyHeartEffect = enemyCore.gameObject.GetComponent<EnemyHeartEffect>();
            if (enemyHeartEffect != null)
            {
                enemyHeartEffect.CharmEnemyWithHeart(stunTime);
				gameObject.SetActive(false);
            }
		}
	}

    protected override void FlyOffTheMap()
    {
        this.gameObject.SetActive(false);
    }

    protected override void InteractWithCapturedEnemy()
    {
        StunEnemy();
    }

    protected override bool IsCorrectObject()
    {
        // A Unity component converts to true when it exists; immobilized enemies and enemies
        // caught in a bubble are refused.
        return enemyCore.GetComponent<EnemyHeartEffect>() && !enemyCore._EnemyAI.IsImmobilized() && !enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.CaughtInBubble);
    }

    protected override void FindActiveEnemy()
    {
        // With an empty list the loop never runs and enemyCore keeps its previous value; if no
        // enemy passes, enemyCore is left on the last one checked while target is null.
        int enemyQuantity = EnemyHeartEffect.ActiveFemales.Count;
        // With 5 enemies and a start of 3, the order is 3, 4, 0, 1, 2.
        int randomIndex = Random.Range(0, enemyQuantity);
        for (int i = 0; i < enemyQuantity; i++)
        {
            enemyCore = EnemyHeartEffect.ActiveFemales[randomIndex].GetComponent<EnemyCore>();

            if (CanAffectuateEnemy(enemyCore))
            {
                return;
            }

            randomIndex += 1;
            if (randomIndex >= enemyQuantity)
            {
                randomIndex = 0;
            }
        }
    }

    private bool CanAffectuateEnemy(EnemyCore ec)
    {
        // Fading or dying enemies are rejected before target is touched.
        if (ec._EnemyAI.IsFadingOrDying())
            return false;

        target = ec.gameObject;
        // IsCorrectObject reads the enemyCore field, not ec, so enemyCore must already hold ec, as
        // FindActiveEnemy ensures.
        if (IsCorrectObject())
        {
            return true;
        }

        // Cleared on rejection so no stale target is left behind.
        target = null;
        return false;
    }

    #endregion
}
