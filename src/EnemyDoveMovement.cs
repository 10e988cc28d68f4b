/*
 * Moves the dove according to its state. While FlyingToPoint it heads to a randomized point near
 * targetPoint, and on arrival Update asks the AI to start the attack. While Nosediving it travels
 * along a fixed down-left vector at nosedivingSpeed. Touching the stage or barriers deals damage,
 * returns the dove to flying, picks a new point and unfreezes the animator that SetNosediving
 * stopped.
 */
using UnityEngine;

public class EnemyDoveMovement : EnemyMovementBase
{
    [SerializeField] private float damage;
    [SerializeField] private Transform targetPoint;
    [SerializeField] private float nosedivingSpeed;

    private EnemyDoveAI enemyDoveAI;
    private Vector3 nosedivingMotionVector = new Vector3(-0.5f, -0.3f).normalized;
    private Vector3 choosenTargetPoint;
    /// <summary>
    /// Compared against a squared distance, so 1.2 means the dove attacks once it is within about
    /// 1.095 units of its chosen point.
    /// </summary>
    private const float targetPointMinDistanceSqr = 1.2f;

    protected override void OnEnable()
    {
        base.OnEnable();
        enemyDoveAI = GetComponent<EnemyDoveAI>();
        SetNewTargetPoint();
    }

    protected override void Update()
    {
        base.Update();
        if (CanAttack())
        {
            enemyDoveAI.SetAttacking();
        }
    }

    private bool CanAttack()
    {
        return enemyDoveAI.doveState == EnemyDoveAI.DoveState.FlyingToPoint
            && Vector2.SqrMagnitude(transform.position - choosenTargetPoint) < targetPointMinDistanceSqr;
    }

    public void SetNewTargetPoint()
    {
        // The constant also serves as the upper bound, so each axis offset falls between -1.2 and
        // 1.2.
        var offsetFromTargetPoint = new Vector3(Random.Range(-1.2f, targetPointMinDistanceSqr), Random.Range(-1.2f, targetPointMinDistanceSqr));
        choosenTargetPoint = targetPoint.position + offsetFromTargetPoint;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (CheckCollider(other))
        {
            HitTargetAndReturnToFlying(other.GetComponent<IDamageable>());
        }
    }

    private void HitTargetAndReturnToFlying(IDamageable other)
    {
        other.TakeHitFromAnEnemy(damage);
        enemyDoveAI.doveState = EnemyDoveAI.DoveState.FlyingToPoint;
        SetNewTargetPoint();
        enemyCore._Animator.speed = 1f;
    }

    private bool CheckCollider(Collider2D other)
    {
        return other.CompareTag("Stage") || other.CompareTag("Barriers");
    }

    public override void RecoilAfterDrummerShot()
    {
        enemyDoveAI.Die();
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        if (ai.IsFadingOrDying())
            return Vector3.zero;

        switch (enemyDoveAI.doveState)
        {
            case EnemyDoveAI.DoveState.FlyingToPoint:
                // The normalized direction keeps the speed at CurrentMoveSpeed however far away
                // the point is.
                return (choosenTargetPoint - transform.position).normalized * Time.deltaTime * CurrentMoveSpeed;
            case EnemyDoveAI.DoveState.Nosediving:
                return nosedivingMotionVector * Time.deltaTime * nosedivingSpeed;
            default:
                return Vector3.zero;
        }
    }
}
