/*
 * Slides the car along x toward a target coordinate, but only while the event state is CarArriving
 * or CarBackingUp. Arriving moves the car left and backing up moves it right. OnArrived fires once
 * the car is within 0.1 of the target.
 */
using UnityEngine;

public class PoliceCarMovement : MonoBehaviour {

    public System.Action OnArrived;

    [SerializeField] private float speed;
    private const float targetCoordinate = 6.6f;
    private const float targetBackupPosition = 11.5f;
    private const float targetThreshold = 0.1f;

    private float currentTargetCoordinate;

    public PoliceEventController EventControllerController { get; set; }

    private void OnEnable() {
        // The arrival target is 6.6 ± 1, so 5.6 to 7.6. It is re-rolled on every enable, which
        // also resets it after the car returns from hiding.
        currentTargetCoordinate = targetCoordinate + Random.Range(-1f, 1f);
    }

    private void Update() {
        if(!IsMoving()) {
            return;
        }
        transform.position += (float) GetDirection() * Vector3.left * Time.deltaTime * speed;
        if(Mathf.Abs(transform.position.x - currentTargetCoordinate) < targetThreshold) {
            // Fires on each frame that ends within the threshold while the car is moving.
            // PoliceCarController's handler always switches State to a non-moving state, which
            // stops the car.
            OnArrived?.Invoke();
        }
    }

    public int GetDirection() {
        return EventControllerController.State switch {
            PoliceEventController.EventState.CarArriving => 1,
            PoliceEventController.EventState.CarBackingUp => -1,
            _ => 0
        };
    }

    public void SetToBackingUp() {
        // The backup target is 11.5 ± 1. It replaces the arrival target until the next enable.
        currentTargetCoordinate = targetBackupPosition + Random.Range(-1f, 1f);
    }


    private bool IsMoving() {
        return EventControllerController.State == PoliceEventController.EventState.CarArriving ||
               EventControllerController.State == PoliceEventController.EventState.CarBackingUp;
    }
}
