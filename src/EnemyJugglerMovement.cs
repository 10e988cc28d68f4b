/*
 * Moves the juggler toward one of several running points and decides when it has arrived, so the
 * AI can start a throw. Arrival means either real proximity or a forced skip set 1.2 s after
 * touching a barrier. ResetJuggler clears the attack state and picks a random point, and
 * FinishThrowing then rerolls to a different one. Push-back adds a fixed rightward drift until the
 * push-back x coordinate is reached.
 */
using System.Collections;
using UnityEngine;

public class EnemyJugglerMovement : LandEnemyMovement
{
    [SerializeField] private Transform[] runningPoints;

    private int currentPointIndex;
    /// <summary>
    /// SetSkipPoint sets this after the barrier delay. The next HasAlreadyReachedPoint call reports
    /// arrival once and clears it.
    /// </summary>
    private bool skipPoint;

    /// <summary>
    /// This is a squared distance, so it is compared with sqrMagnitude without a square root; it
    /// equals a radius of about 0.2 units.
    /// </summary>
    private const float distanceThresholdSqr = 0.040000003f;

    protected override void OnEnable()
    {
        base.OnEnable();
        ResetJuggler();
    }

    public bool HasAlreadyReachedPoint()
    {
        if (skipPoint)
        {
            skipPoint = false;
            return true;
        }

        return (transform.position - runningPoints[currentPointIndex].position).sqrMagnitude < distanceThresholdSqr;
    }

    public void FinishThrowing()
    {
        ResetJuggler();
        GetNextPointIndex();
    }

    public void ResetJuggler()
    {
        enemyCore._Animator.SetBool("attack", false);
        enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.Throwing, false);
        currentPointIndex = Random.Range(0, runningPoints.Length);
        skipPoint         = false;
    }

    private void GetNextPointIndex()
    {
        int newPointIndex;

        // Needs at least two running points, because it rerolls until the index differs from the
        // current one.
        do
        {
            newPointIndex = Random.Range(0, runningPoints.Length);
        } while (newPointIndex == currentPointIndex);

        currentPointIndex = newPointIndex;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Barriers"))
        {
            var barrierLayerOrder =
                other.GetComponent<SpriteRenderer>()
                    .sortingOrder;

            // Draws the juggler one sorting step above the barrier it touched.
            enemyCore._EnemyRenderer.SetRenderersLayer(barrierLayerOrder + 1);

            // Each barrier contact starts a delay while skipPoint is still false, and whichever
            // delay finishes first sets the flag.
            if (!skipPoint)
            {
                StartCoroutine(SetSkipPoint());
            }
        }
    }

    private IEnumerator SetSkipPoint()
    {
        yield return new WaitForSeconds(1.2f);
        skipPoint = true;
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        var deltaPosition = Vector3.zero;
        if (ai.CanMove())
        {
            var vectorDifference = runningPoints[currentPointIndex].position - transform.position;
            deltaPosition += vectorDifference.normalized * CurrentMoveSpeed * Time.deltaTime;
        }

        // Push-back moves the juggler right at 5 units per second and ends on the frame its x
        // reaches pushedBackCoordinate. No push-back movement is added while the juggler is fading
        // or dying.
        if (isPushingBack && !ai.IsFadingOrDying())
        {
            if (transform.position.x < pushedBackCoordinate)
            {
                deltaPosition += new Vector3(5f, 0, 0) * Time.deltaTime;
            }
            else
            {
                isPushingBack = false;
            }
        }

        return deltaPosition;
    }

    public override void RecoilAfterDrummerShot()
    {
        if (!CanRecoil())
        {
            return;
        }

        // Abandons the current throw and running point before the jump starts.
        FinishThrowing();
        StartCoroutine(EnemyJump());
    }
}
