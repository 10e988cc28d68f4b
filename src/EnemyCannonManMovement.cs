/*
 * Moves the cannon man on an arc. On enable, it starts from (-12, 4) normalized, which is about
 * (-0.949, 0.316), scaled by a random 0.9 to 1.1. Each frame, 0.2 per second is added downward, so
 * with a scale of 1 the upward part is gone after about 1.6 seconds. Each step is this vector
 * times deltaTime times CurrentMoveSpeed.
 */
using UnityEngine;

public class EnemyCannonManMovement : EnemyMovementBase
{
    Vector3 movementVector;
    Vector3 gravityVector = Vector3.down * .2f;
    Vector2 initialMovementVector = new Vector2( -12f, 4f );

    protected override void OnEnable()
    {
        base.OnEnable();

        movementVector = initialMovementVector.normalized * Random.Range(0.9f, 1.1f);
        // A Kinematic body keeps physics from moving it while the scripted flight runs.
        enemyCore._Rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
    }

    protected override void Update()
    {
        base.Update();
        
        movementVector += gravityVector * Time.deltaTime;
    }

    #region EnemyMovementBase implementation

    public override void RecoilAfterDrummerShot()
    {
        // A drummer shot kills it outright.
        enemyCore._EnemyController.PlayerKillsEnemy();
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        if (ai.CanMove())
            return movementVector * Time.deltaTime * CurrentMoveSpeed;
        
        return Vector3.zero;
    }
    #endregion
}
