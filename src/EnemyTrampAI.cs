/*
 * Keeps the tramp's state and its choice of what to do on reaching a walking point. The tramp
 * starts hidden with its collider off. WalkingEnter rolls to dance once, dance for a while, or
 * walk to a new random point. SetReturningToEndPoint sends it toward the upper coordinate.
 * Movement is allowed only in the Walking, ComingUp and ReturningToBench states, on top of the
 * base rule.
 */
using System.Collections;
using UnityEngine;

public class EnemyTrampAI : LandEnemyAI
{
    [HideInInspector]
    public TrampState trampState;


    private EnemyTrampMovement enemyTrampMovement;

    protected override void Awake()
    {
        base.Awake();

        enemyTrampMovement
            = GetComponent<EnemyTrampMovement>();

        GetComponent<TrampRendererManager>().SetRenderersActive(false);
        enemyCore._Collider2D.enabled = false;
    }

    public void WalkingEnter()
    {
        // Values 0 to 4 give a 20% chance of dancing once, a 20% chance of a timed dance, and a
        // 60% chance of walking on (2 to 4).
        var decider = Random.Range(0, 5);
        switch (decider)
        {
            case 0:
                enemyCore._Animator.SetTrigger("danceonce");
                trampState = TrampState.DancingOnce;
                break;

            case 1:
                enemyCore._Animator.SetBool("dancing", true);
                StartCoroutine(Dancing());
                break;

            default:
                SetWalkingOnStage();
                break;
        }
    }

    public void SetWalkingOnStage()
    {
        enemyCore._Collider2D.enabled = true;
        trampState = TrampState.Walking;
        enemyTrampMovement.SetNextWalkingPoint();
    }

    /// <summary>
    /// Only the dancing animator bool is cleared when the time is up; trampState stays Dancing
    /// here.
    /// </summary>
    public IEnumerator Dancing()
    {
        var dancingTime = Random.Range(2f, 4f);
        trampState = TrampState.Dancing;

        yield return new WaitForSeconds(dancingTime);
        enemyCore._Animator.SetBool("dancing", false);
    }

    public void SetReturningToEndPoint()
    {
        // Stops a running Dancing coroutine so it cannot clear the dancing bool later.
        StopAllCoroutines();

        enemyCore._Animator.SetTrigger("goingtoendpoint");
        trampState = TrampState.GoingToEndCoordinate;
        enemyTrampMovement.SetGoingToUpperCoordinate();
    }


    public override bool CanMove()
    {
        return base.CanMove() && (trampState == TrampState.Walking || trampState == TrampState.ComingUp
                              || trampState == TrampState.ReturningToBench);
    }

    public enum TrampState
    {
        Sleeping,
        ComingUp,
        ReturningToBench,
        GoingToEndCoordinate,
        Walking,
        Dancing,
        DancingOnce
    }
}
