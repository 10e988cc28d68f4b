/*
 * Sets an enemy's maximum health from its base value and the level, then refills it and updates
 * the health GUI whenever the enemy is enabled. Awake adds the square root of the level. Each
 * enable then starts again from that value, adds a level-based share on levels 35 to 50, and on
 * survival levels scales by the survival wave counter. Damage goes through UpdateEnemyHealth,
 * which clamps at zero, and ShouldEnemyDie reports the result.
 */
using UnityEngine;

/// <summary>
/// Cares about enemy's health points. Calculates the enemy's health according to the level.
/// </summary>
[RequireComponent(typeof(EnemyCore))]
[DisallowMultipleComponent]
public class EnemyHealth : MonoBehaviour
{
    [SerializeField] protected float maxHealthPoints;
    protected EnemyHealthGUI enemyHealthGUI;

    private EnemiesManager enemiesManager;
    private float levelMaxHealthPoints;

    private const float enemyHealthThereshold = 0.03f;
    private const float firstVariableEnemyHealthLevel = 35f;
    private const float lastVariableEnemyHealthLevel = 50f;

    [HideInInspector] public float currentHealthPoints;

    #region Properties
    public float MaxHealthPoints
    {
        get
        {
            return maxHealthPoints;
        }
        set
        {
            maxHealthPoints = value;
        }
    }

    public float CurrentHealthPoints
    {
        get
        {
            return currentHealthPoints;
        }
        set
        {
            currentHealthPoints = value;
        }
    }

    public float HealthRatio
    {
        get
        {
            return currentHealthPoints / maxHealthPoints;
        }
    }
    #endregion

    #region Unity methods
    public virtual void Awake()
    {
        enemiesManager = FindObjectOfType<EnemiesManager>();
        enemyHealthGUI = GetComponentInChildren<EnemyHealthGUI>();

        // Added once per instance; for example, level 16 adds 4 points to the base value.
        maxHealthPoints += GetHealthLevelMultiplier();
        levelMaxHealthPoints = maxHealthPoints;
    }

    public virtual void OnEnable()
    {
        AdjustEnemyHealth();

        currentHealthPoints = maxHealthPoints;

        // Zero damage only refreshes the GUI with the full bar; a subclass override runs here too,
        // since the call is virtual.
        UpdateEnemyHealth(0f);
    }
    #endregion

    #region Methods
    private void AdjustEnemyHealth()
    {
        maxHealthPoints = levelMaxHealthPoints;
        float enemyHealthStart = 0.2f;
        float enemiesHealthFromLevel = CalculateEnemiesHealth();

        // Applies only on levels 35 to 50 inclusive. At level 40 the bonus is 0.2 + (40 - 35) *
        // 0.03 = 0.35, so a 10-point enemy rises to 13.5.
        if (Unlock.numberLevelStatic >= firstVariableEnemyHealthLevel &&
            Unlock.numberLevelStatic <= lastVariableEnemyHealthLevel)
            maxHealthPoints += (enemyHealthStart + enemiesHealthFromLevel) * maxHealthPoints;

        if (Data.instance && Data.instance.SurvivalLevel)
        {
            // Each counted survival wave adds 10 percent; a counter of 3 gives a factor of 1.3.
            maxHealthPoints *= (1
                + (enemiesManager.SurvivalWaveCounter * 1f / 10
                ));
        }
    }

    private float CalculateEnemiesHealth()
    {
        return (Unlock.numberLevelStatic -
            firstVariableEnemyHealthLevel) * enemyHealthThereshold;
    }

    private static float GetHealthLevelMultiplier()
    {
        return Mathf.Sqrt(Unlock.numberLevelStatic);
    }

    public virtual void UpdateEnemyHealth(float projectileDamage)
    {
        currentHealthPoints -= projectileDamage;

        // Health never goes below zero, so ShouldEnemyDie's check and the GUI ratio stay at or
        // above zero.
        if (currentHealthPoints < 0)
            currentHealthPoints = 0;

        enemyHealthGUI.UpdateHealthGUI(currentHealthPoints, maxHealthPoints);
    }

    public bool ShouldEnemyDie()
    {
        return currentHealthPoints <= 0;
    }
    #endregion
}
