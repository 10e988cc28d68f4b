/*
 * Drives an ambient butterfly that flies in straight lines between random points over a flying
 * area, pauses at each one, and after SetHiding flies back to its spawn point and switches itself
 * off there. Each frame it moves along a cached direction unless it is pausing, then runs the
 * handler for its current state. The CurrentTarget setter is the only place that direction is
 * recomputed. Trigger callbacks raise its sorting order while it overlaps the flying area and put
 * it back on exit.
 */
using UnityEngine;

public class Butterfly : MonoBehaviour {
    [SerializeField] BoxCollider2D flyingArea;
    [SerializeField] Transform spawnPoint;
    [SerializeField] float yVariation = 0.5f;
    [SerializeField] float maxStayingTime = 1.2f;
    float stayingAccumulator, currentStayingTime;
    float speed;

    AIState state;
    SpriteRenderer spriteRenderer;
    Animator animator;

    const float movementThresholdSquared = 0.01f;
    Vector3 direction;
    Vector3 currentTarget;
    /// <summary>
    /// Setting a target fixes the flight direction from the current position, so the butterfly
    /// holds that heading until the next assignment.
    /// </summary>
    public Vector3 CurrentTarget {
        get { return currentTarget; }
        set {
            currentTarget = value;
            direction = (currentTarget - transform.position).normalized;
        }
    }

    private void Awake() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Resets to wandering at speed 1.3, because SetHiding raises the speed and animation rate and
    /// a re-enabled instance must not keep those values. Its target is where it stands, so it
    /// pauses there first and then picks a point to fly to.
    /// </summary>
    private void OnEnable() {
        state = AIState.Wandering;
        spriteRenderer.sortingOrder = 5;
        animator.speed = 1;
        speed = 1.3f;
        CurrentTarget = transform.position;
    }

    void Update() {
        HandleAIStates();
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Reaching the spawn point ends the flight only while hiding; a wandering butterfly passes
        // through it.
        if (other.name == GameSetting.NAME_BUTTERFLY_SPAWN_POINT && state == AIState.Hiding) {
            gameObject.SetActive(false);
        } else if (other.name == GameSetting.NAME_BUTTERFLY_FLYING_AREA) {
            spriteRenderer.sortingOrder = GameSetting.LAYER_BUTTERFLY;
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        if (other.name == GameSetting.NAME_BUTTERFLY_FLYING_AREA) {
            // Outside the flying area the order drops back to 5, the same value OnEnable sets.
            spriteRenderer.sortingOrder = 5;
        }
    }

    Vector3 GetRandomPointInCollider() {
        // x spans the collider's full width around the area's position, while y uses yVariation
        // instead of the collider height. With size (4, 2) and yVariation 0.5, x falls within ±2
        // and y within ±0.5.
        Vector3 extents = flyingArea.size / 2;
        var point = flyingArea.transform.position + new Vector3(
            Random.Range(-extents.x, extents.x),
            Random.Range(-yVariation, yVariation)
        );
        return point;
    }

    void FlipSprite(Vector3 to) {
        // Mathf.Sign returns 1 for zero, so a target straight above or below leaves the sprite
        // facing positive x.
        transform.localScale = new Vector3(
            Mathf.Abs(transform.localScale.x) * Mathf.Sign(to.x - transform.position.x),
            transform.localScale.y,
            transform.localScale.z
        );
    }

    void HandleAIStates() {
        /* Movement */
        if (state != AIState.Staying) {
            // Hiding moves too, at the speed of 3 set by SetHiding.
            transform.position += direction * speed * Time.deltaTime;
        }

        /* AI */
        switch (state) {
            case AIState.Wandering:
                HandleWandering();
                break;
            case AIState.Staying:
                HandleStaying();
                break;
            case AIState.Hiding:
                HandleHiding();
                break;
        }
    }

    void HandleWandering() {
        Vector3 delta = transform.position - CurrentTarget;
        // A squared threshold of 0.01 means arrival within 0.1 units, with no square root needed.
        if (delta.sqrMagnitude < movementThresholdSquared) {
            SetStaying();
            // The next target is picked at the pause point, so the new direction starts from
            // there. The sprite turns toward it only when wandering resumes.
            CurrentTarget = GetRandomPointInCollider();
        }
    }

    void HandleStaying() {
        stayingAccumulator += Time.deltaTime;
        if (stayingAccumulator > currentStayingTime) {
            SetWandering();
        }
    }

    void HandleHiding() {
        // The butterfly is re-aimed and re-flipped every frame, so its heading follows the spawn
        // point even if that point moves.
        CurrentTarget = spawnPoint.position;
        FlipSprite(CurrentTarget);
    }

    void SetWandering() {
        state = AIState.Wandering;
        animator.speed = 1;
        FlipSprite(CurrentTarget);
    }

    void SetStaying() {
        state = AIState.Staying;
        stayingAccumulator = 0;
        // A pause lasts from maxStayingTime up to twice that, for example 1.2 to 2.4 seconds.
        currentStayingTime = maxStayingTime + Random.Range(0, maxStayingTime);
        animator.speed = 0.8f;
    }

    public void SetHiding() {
        state = AIState.Hiding;
        speed = 3;
        animator.speed = 1.3f;
    }

    enum AIState {
        Wandering, Staying, Hiding
    }

}
