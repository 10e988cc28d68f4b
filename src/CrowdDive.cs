/*
 * Runs the guitarist's dive. ActivateSkill stores a target and sets up QuadraticMovement, then the
 * state moves Fly → Slamming → WalkBack → Idle, with Update driving only the Fly and WalkBack
 * states. In Fly the musician moves right along the curve until it passes the target x and then
 * slams nearby enemies. In WalkBack it walks right from backCoordinate until it reaches the x it
 * had in Awake, where FinishSkill restores position, time scale, shooting and the cloud alphas. If
 * the player is charmed while idle, an activation is held in isDiveWaiting and replayed when the
 * charm ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A class for guitarist special Crowd Dive attack/behavior.
/// </summary>
public class CrowdDive : MonoBehaviour
{
    /// <summary>
    /// Update acts only on Fly and WalkBack; the other states stay put until the public setters or
    /// FinishSkill change them.
    /// </summary>
    public enum State
    {
        Idle,
        Dive,
        Fly,
        WalkBack,
        Slamming
    }

    public SpriteRenderer guitar;
    public Transform backCoordinate;

    public State CurrentState { get; set; }

    private Animator animator;
    private QuadraticMovement quadraticMovement;
    private SpriteRenderer draculaCloudRenderer;
    private PlayerController playerController;
    private bool isCharmed;
    /// <summary>
    /// Set when ActivateSkill ran during a charm; Charming then replays the stored targetPosition
    /// once the charm ends.
    /// </summary>
    private bool isDiveWaiting;

    private Vector3 targetPosition;
    private Vector3 startingPosition;

    private const float damage = 5f;
    private const float slamDamage = 5f;
    private const float stunTime = 1f;
    private const float flightSpeed = 9f;
    private const float walkSpeed = 2.1f;
    /// <summary>
    /// Squared slam radius, compared against squared distances so no square root is needed: 2.89 is
    /// a radius of 1.7 units.
    /// </summary>
    private const float slamRadiusSqr = 2.89f;

    private AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        quadraticMovement = GetComponent<QuadraticMovement>();
        playerController = GetComponent<PlayerController>();
        // The same handler is subscribed to both events, and its bool argument tells a charm's
        // start from its end.
        GetComponent<PlayerCharmEffect>().OnCharmed += Charming;
        GetComponent<PlayerCharmEffect>().OnCharmFinished += Charming;
        // startingPosition starts at zero, so this records the spawn position that WalkBack and
        // FinishSkill return to.
        startingPosition += transform.position;
    }

    private void Charming(bool charmed)
    {
        // A charm only affects the musician while idle, so a dive that is already in progress is
        // not frozen.
        if(CurrentState == State.Idle)
        {
            animator.speed = charmed ? 0 : 1;
            isCharmed = charmed;
            if (!charmed && isDiveWaiting)
                ActivateSkill(targetPosition);
        }
    }

    void Update ()
    {
        switch (CurrentState)
        {
            case State.Fly:
                Fly();
                break;
            case State.WalkBack:
                WalkBack();
                break;
        }
    }

    private void WalkBack()
    {
        transform.position += (Vector3.right * walkSpeed) * Time.deltaTime;

        // Walking only moves right, so backCoordinate must lie left of the starting x for the walk
        // to end; at 2.1 units per second, a gap of 4.2 units takes 2 seconds.
        if (transform.position.x >= startingPosition.x)
            FinishSkill();
    }

    private void Fly()
    {
        // Flight only moves right, so a target left of the current x ends the flight on the first
        // frame and slams in place.
        if (transform.position.x > targetPosition.x)
        {
            animator.SetBool("fly", false);
            CurrentState = State.Slamming;
            DealSlamDamage();
        }
        else
        {
            DiveMovement();
            DispelDraculaCloud();
        }
    }

    private void DealSlamDamage()
    {
        audioSource.Play();
        EnemyControllerBase[] enemies = FindObjectsOfType<EnemyControllerBase>();
        foreach (EnemyControllerBase enemy in enemies)
        {
            // For example, an enemy 1.5 units away has squared distance 2.25 < 2.89 and is hit,
            // while one 2 units away (4) is not.
            if ((enemy.transform.position - transform.position).sqrMagnitude < slamRadiusSqr)
                enemy.ProjectileHitEnemy(slamDamage, .5f, 0f);
        }
    }

    private void DiveMovement()
    {
        float xPosition = transform.position.x;        
        // x advances 9 units per second and GetPoint supplies the matching point on the curve; at
        // 60 fps that is 0.15 units per frame.
        xPosition += Time.deltaTime * flightSpeed;

        transform.position = quadraticMovement.GetPoint(xPosition);
    }

    private void SetSlowMotion(float timeScale)
    {
        // A time scale of 0 means paused, and leaving it untouched keeps slow motion or its reset
        // from overriding a pause.
        if(Time.timeScale != 0)
        {
            Time.timeScale = timeScale;
        }
    }

    private void FinishSkill()
    {
        // Snapping to the exact starting position removes the overshoot from WalkBack's last
        // frame.
        transform.position = startingPosition;
        animator.SetBool("walk", false);
        CurrentState = State.Idle;
        StartCoroutine(DarkenDraculaCloud());
        SetTrampCloudAlpha(false);

        EnemyConstraintsAndRepelling.others.Remove(gameObject);

        SetSlowMotion(1);
        playerController.CanShootSelf = true;
    }

    /// <summary>
    /// Activate this instance.
    /// </summary>
    public void ActivateSkill(Vector3 position)
    {
        targetPosition = position;
        // dx is the current x minus the target x. A player at -6 aiming at 2 gives dx -8 and a =
        // 0.08 - 0.2 = -0.12, so longer dives get a value closer to zero. Both a and Point2 are
        // assigned before GetCoefficients is called.
        quadraticMovement.a = -0.01f * (transform.position - position).x - 0.2f;
        quadraticMovement.Point2 = targetPosition;
        quadraticMovement.GetCoefficients();

        // If the player was charmed when the skill was activated
        // then we wait for it to wear out.
        isDiveWaiting = isCharmed;
        // The target and curve are already stored at this point, so Charming can later replay the
        // call with targetPosition.
        if (isCharmed)
            return;

        animator.SetBool("dive", true);
        TryToFindDracula();
        SetTrampCloudAlpha(true);

        // Added here and removed in FinishSkill, so the musician stays in the list only while the
        // skill runs.
        EnemyConstraintsAndRepelling.others.Add(gameObject);
    }

    public void SetToWalkingBack()
    {
        CurrentState = State.WalkBack;
        transform.position = backCoordinate.position;
        animator.SetBool("walk", true);
    }

    public void SetToFlying()
    {
        // 0.7 slows time during the flight, and FinishSkill sets it back to 1.
        SetSlowMotion(.7f);
        CurrentState = State.Fly;
        animator.SetBool("fly", true);
    }

    public void DisableShooting()
    {
        playerController.CanShootSelf = false;
    }

    private void SetGuitarEnabled(int enabled)
    {
        // Takes an int; any non-zero value enables the guitar sprite.
        guitar.enabled = (enabled != 0);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Contact deals 5 damage and a 1-second stun to any collider tagged enemy.
        if(other.CompareTag("enemy"))
            other.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(damage, stunTime, 0);
    }

    private void SetTrampCloudAlpha(bool isSkillActive)
    {
        TrampCloudController trampCloudController = FindObjectOfType<TrampCloudController>();       
        if (trampCloudController)
        {
            if (isSkillActive)
                trampCloudController.TargetAlpha = 0.4f;
            else
                trampCloudController.ReturnToNormalAlpha(); 
        }
    }

    private void TryToFindDracula()
    {
        GameUIController gameUIController = FindObjectOfType<GameUIController>();
        if (gameUIController == null)
            return;
        draculaCloudRenderer = gameUIController.DraculaSmog.GetComponent<SpriteRenderer>();
    }

    private void DispelDraculaCloud()
    {
        // Moves alpha 3% of the way toward 0.6 each frame of flight, e.g. 1 becomes 0.988.
        float alpha = Mathf.Lerp(draculaCloudRenderer.color.a, 0.6f, 0.03f);
        draculaCloudRenderer.color = draculaCloudRenderer.color.SetAlpha(alpha);
    }

    private IEnumerator DarkenDraculaCloud()
    {
        // After a one-second delay, alpha moves 5% toward 1 on each physics step, e.g. 0.6 becomes
        // 0.62, and the loop stops once alpha reaches 0.98.
        yield return new WaitForSeconds(1f);

        while (draculaCloudRenderer.color.a < 0.98f)
        {
            float alpha = Mathf.Lerp(draculaCloudRenderer.color.a, 1, 0.05f);
            draculaCloudRenderer.color = draculaCloudRenderer.color.SetAlpha(alpha);
            yield return new WaitForFixedUpdate();
        }
    }
}
