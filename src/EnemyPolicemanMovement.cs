/*
 * Walks a policeman toward TargetPosition, but only while its PoliceEventController is in a
 * walking or walking-back state. It reports arrival to that controller and eases its scale back to
 * the starting scale. In any other state the delta is zero.
 */
using UnityEngine;

public class EnemyPolicemanMovement : LandEnemyMovement {

    Vector3 startingScale;

    public PoliceEventController EventControllerController { get; set; }
    public Vector3 TargetPosition { get; set; }
    /// <summary>
    /// Exposes the inherited startMoveSpeed as Speed.
    /// </summary>
    [SerializeField]
    public float Speed {
        get {
            return startMoveSpeed;
        }
        set {
            startMoveSpeed = value;
        }
    }

    void Start() {
        startingScale = transform.localScale;
    }

    void LerpScale() {
        // Keeps the current facing sign on x while the magnitude moves toward the starting scale.
        // A t of Time.deltaTime closes roughly that fraction of the gap each frame, and z is
        // forced to 1.
        float signX = startingScale.x * Mathf.Sign(transform.localScale.x);
        float x = Mathf.LerpUnclamped(transform.localScale.x, signX, Time.deltaTime);
        float y = Mathf.LerpUnclamped(transform.localScale.y, startingScale.y, Time.deltaTime);
        transform.localScale = new Vector3(x, y, 1);
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai) {
        Vector3 value = new Vector3();

        switch(EventControllerController.State) {
            case PoliceEventController.EventState.PolicemanWalking:
            case PoliceEventController.EventState.PolicemanWalkingBack:
                Vector3 targetDistance = TargetPosition - transform.position;
                value = targetDistance.normalized * Speed * Time.deltaTime;

                // This is checked after the step has been computed, so the arrival frame still
                // moves. OnPolicemanArrived fires on every frame the policeman stays within the
                // threshold while the state is still a walking one.
                if (targetDistance.sqrMagnitude < positionThresholdSqr) {
                    EventControllerController.OnPolicemanArrived();
                }

                LerpScale();
                break;
        }

        return value;
    }

    /// <summary>
    /// The empty override means a drummer shot does nothing to this enemy.
    /// </summary>
    public override void RecoilAfterDrummerShot() { }

}
