/*
 * Moves the acrobat as a pendulum. Outside Idle, each frame it rotates the acrobat clockwise
 * around rotationCenter at startMoveSpeed degrees per second, starting near 90 degrees. It ends
 * the swing once the angle passes -90 degrees. Each Set method chooses a state, enables the
 * collider, sets one animator trigger and clears the other two, then places the acrobat with
 * ResetTransform. While dying, it hands control to the base Update and drifts downward.
 */
using UnityEngine;

public class EnemyAcrobatMovement : EnemyMovementBase
{
    [SerializeField]
    private Transform rotationCenter;
    [SerializeField]
    private Transform acrobatAltitude;
    [SerializeField]
    private Vector3 overEnemyPositionShift;
    [SerializeField]
    private Transform spawnPoint;
    [SerializeField]
    private GameObject snakesPilePrefab;

    private EnemyAcrobatAI enemyAcrobatAI;

    /// <summary>
    /// startRotation is not read in this class; ResetTransform uses the literal 90 instead.
    /// </summary>
    private const float startRotation = 90f;
    private const float endRotation = -90f;

    public Vector3 SpawnPoint
    {
        get
        {
            return spawnPoint.position;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        enemyAcrobatAI = GetComponent<EnemyAcrobatAI>();

        Pool.instance.RegisterObjectPrefab(snakesPilePrefab, 1);
    }

    protected override void Update()
    {
        if (enemyAcrobatAI.IsFadingOrDying())
        {
            // While the acrobat is dying, the base Update applies the downward drift from
            // GetDeltaPosition instead of swinging.
            base.Update();
            return;
        }

        if (enemyAcrobatAI.acrobatState == EnemyAcrobatAI.AcrobatState.Idle)
            return;


        transform.RotateAround(rotationCenter.position, Vector3.forward, Time.deltaTime * startMoveSpeed * -1f);
        // eulerAngles.z lies in [0, 360), so angles above 180 are turned into negatives. Swinging
        // down from 90, z goes through 0 to 359 and so on; at 269, 269 - 360 = -91, which is below
        // -90, so the cycle restarts.
        if (transform.rotation.eulerAngles.z > 180f)
        {
            if (transform.rotation.eulerAngles.z - 360 < endRotation)
            {
                enemyAcrobatAI.SetWaitingForNextState();
            }
        }
    }

    public void ResetTransform(bool hasSnakes, LandEnemyController targetEnemy = null)
    {
        if(targetEnemy == null)
        {
            // With no target, the acrobat is placed at acrobatAltitude and moved right by the
            // pivot's local y offset.
            transform.position = acrobatAltitude.transform.position + Vector3.right * rotationCenter.transform.localPosition.y;
            if(!hasSnakes)
            {
                transform.position += (Vector3)ExtensionMethods.GetRandomVector(2f);
            }
            else
            {
                // A snakes swing starts at a fixed height 2 units up instead of at a random
                // offset.
                transform.position += Vector3.up * 2f;
            }
        }
        else
        {
            // With a target, the shift is added to the enemy's position so that the swing passes
            // over that enemy.
            transform.position = overEnemyPositionShift + targetEnemy.transform.position;
        }

        if(hasSnakes)
        {
            transform.rotation = Quaternion.Euler(Vector3.forward * 90f);
        }
        else
        {
            // An ordinary swing starts within a few degrees of 90, using
            // ExtensionMethods.GetRandomOffset(-2, 2), so swings vary slightly. A snakes swing
            // starts at exactly 90.
            transform.rotation = Quaternion.Euler(Vector3.forward * (90f + ExtensionMethods.GetRandomOffset(-2f, 2f)));
        }
        

        
    }

    public void DropSnakes()
    {
        var snakes = Pool.instance.DrawObjectInstanceFromPool(snakesPilePrefab);
        // The snake pile is drawn from a pool that was registered with one instance in Awake.
        snakes.transform.position = spawnPoint.position;
    }

    public void SetIdleSwinging()
    {
        enemyAcrobatAI.acrobatState = EnemyAcrobatAI.AcrobatState.IdleSwinging;
        enemyCore._Collider2D.enabled = true;

        enemyCore._Animator.SetTrigger("swing");
        // The other triggers are reset so that a pending trigger from an earlier state cannot
        // switch the animation later.
        enemyCore._Animator.ResetTrigger("pickup");
        enemyCore._Animator.ResetTrigger("swingWithSnakes");

        ResetTransform(false);
    }

    public void SetTryingToPickup(LandEnemyController targetEnemy)
    {
        enemyAcrobatAI.acrobatState = EnemyAcrobatAI.AcrobatState.TryingToPickup;
        enemyCore._Collider2D.enabled = true;

        enemyCore._Animator.ResetTrigger("swing");
        enemyCore._Animator.SetTrigger("pickup");
        enemyCore._Animator.ResetTrigger("swingWithSnakes");
        
        ResetTransform(false, targetEnemy);
    }

    public void SetSwingingWithSnakes()
    {
        enemyAcrobatAI.acrobatState = EnemyAcrobatAI.AcrobatState.SwingingWithSnakes;
        enemyCore._Collider2D.enabled = true;

        enemyCore._Animator.ResetTrigger("swing");
        enemyCore._Animator.ResetTrigger("pickup");
        enemyCore._Animator.SetTrigger("swingWithSnakes");

        ResetTransform(true);

    }

    #region EnemyMovementBase implementation

    public override void RecoilAfterDrummerShot()
    {
        if (!enemyCore.IsAlive())
            return;

        // Infinite damage makes any health check fail, so a drummer shot always kills a living
        // acrobat.
        enemyCore._EnemyController.ProjectileHitEnemy(float.PositiveInfinity);
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        // While dying, the acrobat sinks at 1 unit per second.
        if(ai.IsFadingOrDying())
            return Vector3.down * Time.deltaTime;
        else        
            return Vector3.zero;
    }
    #endregion
}
