/*
 * Coordinates the wheel of fortune panel. On enable it reloads the saved wheel state. If today's
 * prize is already claimed, it locks spinning, shows the cooldown and last prize, and turns the
 * wheel to that prize. Otherwise the wheel can spin. Starting a spin disables exit and further
 * spins. When the wheel reports where it stopped, the result is saved, the prize is shown and
 * credited to the player, and confetti plays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WheelOfFortune {
  [AddComponentMenu("Wheel of Fortune")]
  public class WheelOfFortunePanel : MonoBehaviour {
    [SerializeField] private WheelOfFortuneGraphics wheelGraphics;
    [SerializeField] private WheelOfFortunePrizeInformation prizeInformation;
    [SerializeField] private WheelOfFortuneCooldownTimer cooldownTimer;
    [SerializeField] private WheelOfFortuneSpinButton spinButton;
    [SerializeField] private Image confettiImage;
    [SerializeField] private Button exitButton;
    [SerializeField] private Image wheelOfFortuneArrow;
    private const string CONFETTI_ANIM = "confetti";

    private void Awake() {
      wheelGraphics.OnSpinningEndedExtended += SpinningEnded;
      wheelGraphics.OnSideChanged += side => { };
      // Loading and setup run both here and in OnEnable, so the saved state is current each time
      // the panel opens.
      PlayerProgress.LoadWheelOfFortune();
      SavedWheelOfFortune.instance.Setup();
    }

    private void OnEnable() {
      PlayerProgress.LoadWheelOfFortune();
      SavedWheelOfFortune.instance.Setup();
      SetClaim(SavedWheelOfFortune.instance.isClaimed);
    }

    private void OnDisable() {
      confettiImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Claimed hides the prize panel and locks spinning. It also restores the cooldown hour, the
    /// last prize display and the wheel's resting side.
    /// </summary>
    private void SetClaim(bool isClaimed) {
      prizeInformation.enabled = !isClaimed;
      wheelGraphics.CanSpin = !isClaimed;
      spinButton.SetEnabled(!isClaimed);
      if (isClaimed) {
        cooldownTimer.SetNextHour(SavedWheelOfFortune.instance.dueHour);
        SetPrizeInformation(SavedWheelOfFortune.instance.lastRewardIndex);
        wheelGraphics.SetRotation(SavedWheelOfFortune.instance.lastRewardIndex);
      }
      // Refreshes the main menu's wheel arrow for the new claim state.
      FindObjectOfType<MainMenuUIManager>().CheckWheelOfFortuneArrowActive();
    }

    private void SetPrizeInformation(int side) {
      var imageRewardType = wheelGraphics.GetRewardStruct(side);
      prizeInformation.SetInformation(imageRewardType.image, imageRewardType.amount);
    }

    public void DisableConfetti() {
      confettiImage.gameObject.SetActive(false);
    }

    private void SpinningEnded(float angle, int side, int sides) {
      // Saved first, so the cooldown read on the next line uses the dueHour that UpdateSave
      // produced.
      SavedWheelOfFortune.instance.UpdateSave(side);
      cooldownTimer.SetNextHour(SavedWheelOfFortune.instance.dueHour);
      SetPrizeInformation(side);
      prizeInformation.GiveRewardToPlayer(wheelGraphics.GetRewardStruct(side));
      spinButton.SetEnabled(false);
      // Re-enables the exit that SetSpinning locked when the spin began.
      exitButton.interactable = true;
      SetConfettiAnimation();
    }

    private void SetConfettiAnimation() {
      confettiImage.gameObject.SetActive(true);
      confettiImage.GetComponent<Animator>().SetTrigger(CONFETTI_ANIM);
    }

    public void RandomSpin() {
      // A random spin uses a value between 10 and 35, passed to SpinWheel.
      var torqueRange = new Vector2(10, 35);
      wheelGraphics.SpinWheel(Random.Range(torqueRange.x, torqueRange.y));
      SetSpinning();
    }

    /// <summary>
    /// Locks exit and input until SpinningEnded runs, and hides the arrow.
    /// </summary>
    public void SetSpinning() {
      exitButton.interactable = false;
      wheelGraphics.CanSpin = false;
      spinButton.SetInteractable(false);
      wheelOfFortuneArrow.enabled = false;
    }
  }
}
