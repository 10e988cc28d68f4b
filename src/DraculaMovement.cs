/*
 * Walks Dracula left at startMoveSpeed. Once he reaches x ≤ 2 and is not already transforming, it
 * sets the transforming flag and asks DraculaController to spawn the bats.
 */
using UnityEngine;

public class DraculaMovement : EnemyMovementBase
{
    private DraculaAI draculaAI;
    private DraculaController draculaController;

    protected override void Awake()
    {
        base.Awake();

        draculaAI = GetComponent<DraculaAI>();
        draculaController = GetComponent<DraculaController>();
    }

    protected override void Update()
    {
        base.Update();

        if (gameObject.transform.position.x <= 2f && !draculaAI.isTransforming)
        {
            // The flag is set before spawning, so the spawn runs once until the flag is cleared
            // again.
            draculaAI.isTransforming = true;
            draculaController.SpawningBatAfterDraculaTransform();
        }
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        if (ai.CanMove())
        {
            return Vector2.left * startMoveSpeed * Time.deltaTime;
        }
        else
            return Vector3.zero;
    }

    public override void RecoilAfterDrummerShot()
    {
        
    }
}
