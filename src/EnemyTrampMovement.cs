/*
 * Steers the tramp toward a single target point that each state sets. While walking, the target is
 * a random point inside the extents box. When coming up or leaving, it is a point near the upper
 * coordinate, and after that it is the bench. GetDeltaPosition moves toward the target and, within
 * the threshold, calls ArrivedToPoint, which hands over by state: walking or coming up goes to
 * WalkingEnter, and reaching the end coordinate turns the tramp toward the bench.
 */
using UnityEngine;

public class EnemyTrampMovement : LandEnemyMovement
{
    [SerializeField] private BoxCollider2D extents;
    [SerializeField] private Transform     upperCoordinate;
    [SerializeField] private Transform     benchCoordinate;

    private EnemyTrampAI enemyTrampAI;
    private Vector3          targetPoint;

    protected override void Awake()
    {
        base.Awake();

        enemyTrampAI
            = GetComponent<EnemyTrampAI>();
    }

    public void SetNextWalkingPoint()
    {
        targetPoint = extents.GetRandomPointInBoxCollider();
        FlipSpriteToTarget();
    }


    /// <summary>
    /// Sets the uniform scale and the ComingUp state, then aims at the upper coordinate and shows
    /// the renderers.
    /// </summary>
    public void SetComingUp(float scaleFactor)
    {
        transform.localScale = Vector3.one * scaleFactor;
        enemyTrampAI.trampState                 = EnemyTrampAI.TrampState.ComingUp;

        SetGoingToUpperCoordinate();
        GetComponent<TrampRendererManager>().SetRenderersActive(true);
    }


    public void SetGoingToUpperCoordinate()
    {
        targetPoint = GetUpperCoordinate();
        FlipSpriteToTarget();
    }

    private void FlipSpriteToTarget()
    {
        // Passes the signed x difference, which is positive when the target lies to the left.
        enemyCore._EnemyRenderer.FlipEnemySprite(
            transform.position.x - targetPoint.x);
    }

    private Vector3 GetUpperCoordinate()
    {
        // The two-argument constructor leaves z at 0, and x is shifted by GetRandomOffset(-2.5,
        // 2.5).
        return new Vector3
        (
            upperCoordinate.position.x + ExtensionMethods.GetRandomOffset(-2.5f, 2.5f),
            upperCoordinate.position.y
        );
    }

    private void ArrivedToPoint()
    {
        switch (enemyTrampAI.trampState)
        {
            case EnemyTrampAI.TrampState.ComingUp:
            case EnemyTrampAI.TrampState.Walking:
                enemyTrampAI.WalkingEnter();
                break;

            case EnemyTrampAI.TrampState.GoingToEndCoordinate:
                ArrivedToEndCoordinate();
                break;

            case EnemyTrampAI.TrampState.ReturningToBench:
                ArrivedToBench();
                break;
        }
    }

    private void ArrivedToBench()
    {
        enemyCore._Animator.SetTrigger("arrivedtobench");
        transform.position   = benchCoordinate.position;
        transform.localScale = Vector3.one * 0.38f;
    }

    /// <summary>
    /// Switching to ReturningToBench before setting the bench as target means the next arrival goes
    /// to ArrivedToBench.
    /// </summary>
    private void ArrivedToEndCoordinate()
    {
        enemyTrampAI.trampState = EnemyTrampAI.TrampState.ReturningToBench;
        enemyCore._Animator.SetTrigger("arrivedtoendpoint");
        targetPoint = benchCoordinate.position;
        FlipSpriteToTarget();
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        // Uses IsImmobilized rather than CanMove, so the tramp also moves in GoingToEndCoordinate,
        // which CanMove excludes.
        if (ai.IsImmobilized())
        {
            return Vector3.zero;
        }

        switch (enemyTrampAI.trampState)
        {
            case EnemyTrampAI.TrampState.ComingUp:
            case EnemyTrampAI.TrampState.ReturningToBench:
            case EnemyTrampAI.TrampState.GoingToEndCoordinate:
            case EnemyTrampAI.TrampState.Walking:
                var difference = targetPoint - transform.position;

                // ArrivedToPoint runs before the return, so this frame's step still uses the old
                // difference, and a new target takes effect next frame.
                if (difference.sqrMagnitude < positionThresholdSqr)
                {
                    ArrivedToPoint();
                }

                return difference.normalized * Time.deltaTime * CurrentMoveSpeed;

            default:
                return Vector3.zero;
        }
    }
}
