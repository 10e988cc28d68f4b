/*
 * Flies a Dracula bat outward and then back to Dracula. For its first five seconds after each
 * enable, the bat heads toward the inherited randomDirection. After that it heads toward the
 * position Dracula had when the bat was enabled. Each frame, once the return flag is set and the
 * bat is close enough, DraculaController.BatComeBack is called, which deactivates the bat and
 * counts it as returned.
 */
using System.Collections;
using UnityEngine;

public class DraculaBatMovement : FlyingEnemyMovement
{
    private Vector3 draculaPosition;
    private DraculaController draculaController;
    private bool isBatFlyToTargetPosition;

    private const float flyingTime = 5f;
    /// <summary>
    /// This is compared with a squared distance, so the bat counts as home within about 1.118 units
    /// (the square root of 1.25) without needing a square root.
    /// </summary>
    private const float minDistanceSqr = 1.25f;

    protected override void Awake()
    {
        base.Awake();

        draculaController = FindObjectOfType<DraculaController>();

        thunderStunPropability = .3f;        
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        isBatFlyToTargetPosition = false;
        // The flag is cleared before the timer restarts, so a re-enabled bat always flies out
        // again before it can return.
        StartCoroutine(WaitForFlyingToTarget());

        // This gives each bat a slightly different animation rate, between 1 and 1.2.
        enemyCore._Animator.speed = Random.Range(1f, 1.2f);

        // The position is read only at enable, so the return target does not follow Dracula if he
        // moves later.
        draculaPosition = FindObjectOfType<DraculaController>().transform.position;
    }

    protected override void Update()
    {
        base.Update();

        DeactivateObjectAfterTargetPosition();
    }

    private IEnumerator WaitForFlyingToTarget()
    {
        yield return new WaitForSeconds(flyingTime);

        isBatFlyToTargetPosition = true;
    }

    private void DeactivateObjectAfterTargetPosition()
    {
        var distance = draculaPosition - transform.position;
        float distanceSqr = distance.sqrMagnitude;
        // Both conditions are needed, because a bat spawned right at Dracula's position would
        // otherwise return at once.
        if (isBatFlyToTargetPosition && distanceSqr < minDistanceSqr)
        {
            draculaController.BatComeBack(gameObject);
        }
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        if (flyingEnemyAI.CanFly())
        {
            // The direction is normalized, so each frame's step is CurrentMoveSpeed times
            // deltaTime whatever the distance: at speed 2 and 0.02 s, that is 0.04 units.
            return isBatFlyToTargetPosition ? (draculaPosition - transform.position).normalized * CurrentMoveSpeed * Time.deltaTime
                : (randomDirection - transform.position).normalized * CurrentMoveSpeed * Time.deltaTime;
        }

        return Vector3.zero;
    }
}
