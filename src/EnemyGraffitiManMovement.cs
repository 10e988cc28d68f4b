/*
 * Walks the graffiti man toward a jittered spot near the graffiti point selected by the
 * GraffitiController's CurrentIndex. Once inside positionThresholdSqr it hands control back to the
 * AI through ArrivedToPoint. A push-back step to the right is added on top of any walking step.
 * Drummer shots make it jump when recoil is allowed.
 */
using UnityEngine;

public class EnemyGraffitiManMovement : LandEnemyMovement
{
    [SerializeField] private Transform[] graffitiPoints;
    private Vector2 targetPosition;
    private EnemyGraffitiManAI enemyGraffitiManAI;
    private GraffitiController graffitiController;

    protected override void Awake()
    {
        base.Awake();
        enemyGraffitiManAI = GetComponent<EnemyGraffitiManAI>();
        graffitiController = FindObjectOfType<GraffitiController>();
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        Vector3 deltaPosition = Vector3.zero;
        if (ai.CanMove() && enemyGraffitiManAI.graffitiManState == EnemyGraffitiManAI.GraffitiManState.Walking)
        {
            var distanceToTarget = targetPosition - (Vector2)transform.position;
            if (distanceToTarget.sqrMagnitude < positionThresholdSqr)
            {
                // No step is taken on the arrival frame; the AI then decides the next action.
                enemyGraffitiManAI.ArrivedToPoint();
            }
            else
            {
                deltaPosition = (Vector3)(distanceToTarget.normalized * CurrentMoveSpeed * Time.deltaTime);
            }
        }

        if (isPushingBack && !ai.IsFadingOrDying())
        {
            if (transform.position.x < pushedBackCoordinate)
            {
                deltaPosition += new Vector3(5, 0, 0) * Time.deltaTime;
            }
            else
                isPushingBack = false;
        }
        return deltaPosition;
    }

    public void UpdateTargetPosition()
    {
        // SetWalking can reach this from the AI's OnEnable before this component's Awake has run,
        // so the controller is looked up here if it is still null.
        if (graffitiController == null)
            graffitiController = FindObjectOfType<GraffitiController>();
        this.targetPosition = (Vector2)graffitiPoints[graffitiController.CurrentIndex].position + ExtensionMethods.GetRandomVector(0.5f);
        GetComponent<EnemyRendererManager>().FlipEnemySprite(transform.position.x - targetPosition.x);
    }

    public override void RecoilAfterDrummerShot()
    {
        if (!CanRecoil())
            return;
        StartCoroutine(EnemyJump());
    }
}
