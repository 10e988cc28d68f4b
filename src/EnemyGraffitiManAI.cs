/*
 * Decides what the graffiti man does on reaching a point: walk on, paint, or vanish and reappear
 * elsewhere. Painting and disappearing run as coroutines that set graffitiManState. Movement and
 * repelling are allowed only in Walking, so either coroutine pauses walking. OnEnable rolls
 * surpriseAppearancePropability to choose between an initial disappearance near the stage centre
 * and normal walking.
 */
using System.Collections;
using UnityEngine;

public class EnemyGraffitiManAI : LandEnemyAI
{
    public bool IsHidden { get; private set; }
    [HideInInspector] public GraffitiManState graffitiManState;
    [SerializeField] private Vector3 stageCenterCoordinate;

    public enum GraffitiManState
    {
        Walking,
        Painting,
        Disappearing,
        Reappearing
    }

    private EnemyGraffitiManMovement enemyGraffitiManMovement;
    private EnemyGraffitiManController enemyGraffitiManController;
    private Vector3 afterDisappearancePosition;
    private float surpriseAppearancePropability = 1f;


    protected override void Awake()
    {
        base.Awake();
        enemyGraffitiManMovement = GetComponent<EnemyGraffitiManMovement>();
        enemyGraffitiManController = GetComponent<EnemyGraffitiManController>();
    }

    void OnEnable()
    {
        if (Random.Range(0f, 1f) < surpriseAppearancePropability)
        {
            this.afterDisappearancePosition = stageCenterCoordinate + (Vector3)ExtensionMethods.GetRandomVector(2f);
            StartCoroutine(Disappeareance());
        }
        else
        {
            SetWalking();
        }
    }

    public void ArrivedToPoint()
    {
        // The int overload excludes 8. A 0 (1 in 8) vanishes and reappears near here, 1 or 2 (2 in
        // 8) walks to a new target, and 3 to 7 (5 in 8) paints when movement is allowed.
        var bufRand = Random.Range(0, 8);
        if (bufRand == 0)
        {
            this.afterDisappearancePosition = transform.position + (Vector3)ExtensionMethods.GetRandomVector(1f);
            StartCoroutine(Disappeareance());
        }
        else if (bufRand < 3)
        {
            SetWalking();
        }
        else
        {
            if (CanMove())
            {
                StartCoroutine(Painting());
            }
            else
            {
                SetWalking();
            }
        }
    }

    IEnumerator Painting()
    {
        var timeOfPainting = Random.Range(2f, 4f);
        graffitiManState = GraffitiManState.Painting;
        enemyGraffitiManController.StartPainting();
        yield return new WaitForSeconds(timeOfPainting);
        enemyGraffitiManController.FinishPainting();
        SetWalking();
    }

    public void SetWalking()
    {
        IsHidden = false;
        graffitiManState = GraffitiManState.Walking;
        enemyGraffitiManMovement.UpdateTargetPosition();
    }

    IEnumerator Disappeareance()
    {
        var timeOfDisappeareance = Random.Range(3f, 7f);
        // While hidden he cannot be picked up and has no collider, and the controller also ignores
        // projectile and thunder hits while IsHidden is true.
        enemyGraffitiManController.CanBePickedUpToggle = false;
        enemyCore._Animator.SetBool("disappear", true);
        IsHidden = true;
        enemyCore._Collider2D.enabled = false;
        graffitiManState = GraffitiManState.Disappearing;

        yield return new WaitForSeconds(timeOfDisappeareance);
        // The teleport happens while he is still hidden, before the reappear animation starts.
        this.transform.position = afterDisappearancePosition;
        enemyGraffitiManController.CanBePickedUpToggle = true;
        enemyCore._Animator.SetBool("disappear", false);
        graffitiManState = GraffitiManState.Reappearing;
        // Renderers and the collider come back only after the next physics step, so the first
        // contact happens at the new position.
        yield return new WaitForFixedUpdate();

        enemyCore._EnemyRenderer.SetRenderersEnabled(true);
        enemyCore._Collider2D.enabled = true;
        IsHidden = false;
    }

    public override bool CanRepel()
    {
        return base.CanRepel() && graffitiManState == GraffitiManState.Walking;
    }

    public override bool CanMove()
    {
        return base.CanMove() && graffitiManState == GraffitiManState.Walking;
    }
}
