/*
 * Base for enemy movement. On enable it sets the speed from the level and resets facing, sorting
 * layer and AI flags. Every frame it adds the subclass's step to EnemyCore.deltaPosition, which
 * EnemyCore applies. Subclasses work out that step from the AI state and handle the drummer
 * recoil.
 */
using UnityEngine;

/// <summary>
/// The most basic enemy movement. Handles only moving to the left only, since we are not sure if all enemies are walking.
/// </summary>
public abstract class EnemyMovementBase : MonoBehaviour
{
    public float CurrentMoveSpeed { get; set; }

    [SerializeField]
    protected float startMoveSpeed;
    public GameObject stunPointer;

    protected EnemyCore enemyCore;

    protected const float positionThresholdSqr = 0.1f;
    private const float baseMoveSpeedMultiplier = 0.1f;

    #region Unity methods
    protected virtual void Awake()
    {
        enemyCore = GetComponent<EnemyCore>();
    }

    protected virtual void OnEnable()
    {
        // The level factor is sqrt(level) * 0.1, clamped to 1..2: levels up to 100 give 1, level
        // 256 gives 1.6, and level 400 or higher gives 2.
        CurrentMoveSpeed = startMoveSpeed * GetMoveSpeedLevelMultiplier();

        // The renderer may be absent, so the layer and flip steps are skipped then.
        if (enemyCore._EnemyRenderer)
        {
            enemyCore._EnemyRenderer.UpdateLayer();
            enemyCore._EnemyRenderer.FlipEnemySprite(1f);
        }

        enemyCore._EnemyAI.ClearFlags();
    }

    protected virtual void Update()
    {
        enemyCore.deltaPosition += GetDeltaPosition(enemyCore._EnemyAI);
    }
    #endregion

    #region Methods
    protected float GetMoveSpeedLevelMultiplier()
    {
        const float maxMultiplier = 2f;
        const float minMultiplier = 1f;

        return Mathf.Clamp(Mathf.Sqrt(Unlock.numberLevelStatic)
            * baseMoveSpeedMultiplier, minMultiplier, maxMultiplier);
    }

    /// <summary>
    /// Turns off stun GUI.
    /// </summary>
    public void TurnStunPointerOff()
    {
        // Enemies without a stun pointer simply skip this.
        if (stunPointer == null) return;

        stunPointer.SetActive(false);
    }

    protected abstract Vector3 GetDeltaPosition(EnemyAIBase ai);

    public abstract void RecoilAfterDrummerShot();
    #endregion
}
