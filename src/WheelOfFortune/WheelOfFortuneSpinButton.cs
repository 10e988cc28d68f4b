/*
 * Switches the spin button between states. SetInteractable only toggles clicks. SetEnabled also
 * chooses between active and inactive presentation.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WheelOfFortune {
  public class WheelOfFortuneSpinButton : MonoBehaviour {
    [SerializeField] private Sprite spinButtonActive;
    [SerializeField] private Sprite spinButtonInactive;

    public void SetInteractable(bool interactable) {
      var button = GetComponent<Button>();
      button.interactable = interactable;
    }

    /// <summary>
    /// Disabling fires the StartMoving animation, sets the inactive sprite, and then hides the
    /// button image's GameObject. Enabling only restores the active sprite.
    /// </summary>
    public void SetEnabled(bool isEnabled) {
      var button = GetComponent<Button>();
      button.interactable = isEnabled;
      if(isEnabled) {
        button.image.sprite = spinButtonActive;
        return;
      }

      GetComponent<Animator>().SetTrigger("StartMoving");
      button.image.sprite = spinButtonInactive;
      button.image.gameObject.SetActive(false);
    }
  }
}
