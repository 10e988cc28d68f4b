/*
 * Computes the ghost's movement each frame as the sum of a state-driven step and a push-back step,
 * and returns zero while the AI forbids movement. Walking up moves left at the move speed, and
 * charging moves left at chargingSpeed. Backing up moves right until past x = 4, where the ghost
 * turns invincible and walks up again. PreparingToCharge adds no movement, and a drummer shot
 * cancels the charge and forces backing up.
 */
using UnityEngine;

public class EnemyGhostMovement : LandEnemyMovement
{
    [SerializeField] private float chargingSpeed;

    private EnemyGhostAI enemyGhostAI;
    //from which point we'll move back
    private const float BACKING_UP_COORDINATE_X = 4f;

    protected override void Awake()
    {
        base.Awake();
        enemyGhostAI = GetComponent<EnemyGhostAI>();
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        var bufDelta = Vector3.zero;

        if (!enemyGhostAI.CanMove())
        {
            return bufDelta;
        }

        bufDelta += HandleAIStates();
        bufDelta += HandlePushingBack(ai);

        return bufDelta;
    }

    public override void RecoilAfterDrummerShot()
    {
        enemyCore._Animator.SetBool("charge", false);
        base.RecoilAfterDrummerShot();
        enemyGhostAI.ghostState = EnemyGhostAI.GhostState.BackingUp;
    }

    private Vector3 HandleAIStates()
    {
        switch (enemyGhostAI.ghostState)
        {
            case EnemyGhostAI.GhostState.WalkingUp:
                return Vector3.left * Time.deltaTime * enemyCore._EnemyMovement.CurrentMoveSpeed;
            case EnemyGhostAI.GhostState.Charging:
                return Vector3.left * Time.deltaTime * chargingSpeed;
            case EnemyGhostAI.GhostState.BackingUp:
                if (enemyGhostAI.CanMove())
                {
                    if (transform.position.x > BACKING_UP_COORDINATE_X)
                    {
                        enemyGhostAI.SetInvincible(true);
                        enemyGhostAI.ghostState = EnemyGhostAI.GhostState.WalkingUp;
                    }
                    // The state switches on the frame the threshold is crossed, but that frame
                    // still moves right.
                    return Vector3.right * Time.deltaTime * enemyCore._EnemyMovement.CurrentMoveSpeed;
                }
                break;
        }

        return Vector3.zero;
    }

    private Vector3 HandlePushingBack(EnemyAIBase ai)
    {
        if (isPushingBack && !ai.IsFadingOrDying())
        {
            if (transform.position.x < pushedBackCoordinate)
            {
                // Pushes right at 5 units per second until pushedBackCoordinate is reached, then
                // clears isPushingBack.
                return new Vector3(5, 0, 0) * Time.deltaTime;
            }
            else
                isPushingBack = false;
        }

        return Vector3.zero;
    }
}
