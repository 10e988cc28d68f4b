/*
 * Movement of a flying enemy. It keeps a random point inside the scene's bounds, randomDirection,
 * for subclasses to fly toward, and picks a new one on enable and whenever it gets there. A drummer
 * shot stuns it, which counts toward the StunBatWithDrummerProjectile goal. thunderStunPropability
 * is the chance that thunder stuns it; subclasses set it.
 */
using Contracts;
using UnityEngine;

public abstract class FlyingEnemyMovement : EnemyMovementBase
{
    [HideInInspector] public float thunderStunPropability;

    protected Vector3 randomDirection;
    protected FlyingEnemyAI flyingEnemyAI;

    private SceneConstraints sceneConstraints;

    private const float drummerStunTime = 2f;

    #region Unity methods
    protected override void Awake()
    {
        base.Awake();
        flyingEnemyAI = GetComponent<FlyingEnemyAI>();
        sceneConstraints = FindObjectOfType<SceneConstraints>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SetRandomDirection();
    }

    protected override void Update()
    {
        if ((randomDirection - transform.position).sqrMagnitude < positionThresholdSqr)
            SetRandomDirection();

        base.Update();
    }
    #endregion

    #region Methods
    private void SetRandomDirection()
    {
        randomDirection = new Vector3(
            Random.Range(sceneConstraints.leftConstraint.position.x, sceneConstraints.rightConstraint.position.x),
            Random.Range(sceneConstraints.lowerConstraint.position.y, sceneConstraints.upperConstraint.position.y));
    }

    public override void RecoilAfterDrummerShot()
    {
        // The stun is refused for a dying or inactive enemy, and then nothing is counted.
        if (enemyCore._EnemyController.StunEnemyWithProjectile(drummerStunTime))
            ContractsManager.instance.IncrementGoal(GoalType.StunBatWithDrummerProjectile, true);
    }
    #endregion
}
