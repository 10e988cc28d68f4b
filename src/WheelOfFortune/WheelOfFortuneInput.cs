/*
 * Turns pointer drags on the wheel into rotation. Each drag event measures the pointer's angle
 * around the wheel's centre and rotates the wheel by the change since the last event. On release,
 * the last change becomes a spin impulse if it is large enough. Every handler does nothing while
 * the wheel graphics report CanSpin as false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace WheelOfFortune {
  [AddComponentMenu("Wheel of Fortune")]
  [RequireComponent(typeof(WheelOfFortuneGraphics))]
  public class WheelOfFortuneInput : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
    private WheelOfFortuneGraphics wheelOfFortuneGraphics;
    private float previousAngle;
    private const float minDeltaAngle = 2f;

    private void Awake() {
      wheelOfFortuneGraphics = GetComponent<WheelOfFortuneGraphics>();
    }

    public void OnBeginDrag(PointerEventData eventData) {
      if(!wheelOfFortuneGraphics.CanSpin) return;
      var heading = (Vector3) eventData.position - wheelOfFortuneGraphics.transform.position;
      // Pointer angle around the wheel centre in degrees, in the range -180 to 180. It uses the
      // same formula as GetRelativeRotation.
      previousAngle = Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg;
    }

    public void OnDrag(PointerEventData eventData) {
      if(!wheelOfFortuneGraphics.CanSpin) return;
      var newAngle = GetRelativeRotation(eventData.position);
      // DeltaAngle(new, previous) is previous minus new, wrapped to ±180. Moving from 10° to 30°
      // gives -20. Moving from 170° to -170° gives -20 rather than 340.
      wheelOfFortuneGraphics.RotateWheel(Mathf.DeltaAngle(newAngle, previousAngle));
      previousAngle = newAngle;
    }

    public void OnEndDrag(PointerEventData eventData) {
      if(!wheelOfFortuneGraphics.CanSpin) return;
      var newAngle = GetRelativeRotation(eventData.position);
      // previousAngle still holds the angle from the last OnDrag, so this is only the final step
      // of the drag.
      var deltaAngle = Mathf.DeltaAngle(newAngle, previousAngle);
      // A final step under 2 degrees, as in a slow release, ends the drag without spinning.
      if(Mathf.Abs(deltaAngle) >= minDeltaAngle)
        wheelOfFortuneGraphics.SpinWheel(deltaAngle);
    }

    private float GetRelativeRotation(Vector3 position) {
      var heading = position - wheelOfFortuneGraphics.transform.position;
      return Mathf.Atan2(heading.y, heading.x) * Mathf.Rad2Deg;
    }
  }
}
