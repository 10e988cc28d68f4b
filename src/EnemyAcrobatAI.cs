/*
 * Runs the acrobat's appearance cycle. Each cycle starts in Idle with the collider off and the
 * renderers hidden, then waits 0.9 to 1.5 seconds and shows the acrobat again. If picking up is
 * allowed and a target land enemy is found, the acrobat swings to grab it. Otherwise it picks a
 * snakes swing or an idle swing. EnemyAcrobatMovement restarts the cycle by calling
 * SetWaitingForNextState once a swing has passed its end angle.
 */
using System.Collections;
using UnityEngine;

public class EnemyAcrobatAI : EnemyAIBase
{
    public enum AcrobatState
    {
        Idle = 0,
        IdleSwinging,
        TryingToPickup,
        SwingingWithPickup,
        SwingingWithSnakes
    }

    [HideInInspector]
    public AcrobatState acrobatState;

    [SerializeField]
    private bool canPickUpEnemies;

    private EnemyAcrobatMovement enemyAcrobatMovement;
    private EnemyAcrobatController enemyAcrobatController;

    protected override void Awake()
    {
        base.Awake();

        enemyAcrobatMovement = GetComponent<EnemyAcrobatMovement>();
        enemyAcrobatController = GetComponent<EnemyAcrobatController>();
    }

    private void OnEnable()
    {
        SetWaitingForNextState();
    }

    /// <summary>
    /// This is public so that the movement can start a new cycle at the end of each swing; it is
    /// also called on every enable.
    /// </summary>
    public void SetWaitingForNextState()
    {
        acrobatState = AcrobatState.Idle;
        enemyCore._Collider2D.enabled = false;
        StartCoroutine(WaitForNextState());
    }

    private IEnumerator WaitForNextState()
    {
        enemyCore._EnemyRenderer.SetRenderersEnabled(false);
        // The position is reset while the acrobat is hidden. The chosen Set method resets it again
        // for its own swing.
        enemyAcrobatMovement.ResetTransform(false);

        float time = Random.Range(0.9f, 1.5f);
        yield return new WaitForSeconds(time);

        enemyCore._EnemyRenderer.SetRenderersEnabled(true);

        if (canPickUpEnemies)
        {
            LandEnemyController target = enemyAcrobatController.TryToGetTargetEnemy();
            if (target != null)
            {
                enemyAcrobatMovement.SetTryingToPickup(target);
            }
            else
            {
                GetNextBehaviour();
            }
        }
        else
        {
            GetNextBehaviour();
        }
    }

    private void GetNextBehaviour()
    {
        // About 30% of cycles drop snakes: for example, 0.25 gives a snakes swing and 0.5 gives an
        // idle swing.
        float rnd = Random.Range(0f, 1f);
        if (rnd < 0.3f)
            enemyAcrobatMovement.SetSwingingWithSnakes();
        else
            enemyAcrobatMovement.SetIdleSwinging();
    }

    /// <summary>
    /// This always returns false. The acrobat is moved by the rotation in
    /// EnemyAcrobatMovement.Update, not by walking.
    /// </summary>
    public override bool CanMove()
    {
        return false;
    }
}
