/*
 * Shows the prize from a wheel spin and credits it to the player. The panel starts transparent on
 * enable, fades in once SetInformation supplies the prize image and amount sprite, and
 * GiveRewardToPlayer adds the amount to saved money or golden records.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WheelOfFortune {
  public class WheelOfFortunePrizeInformation : MonoBehaviour {
    [SerializeField] private Image prizeImage;
    [SerializeField] private Image amountImage;

    private void OnEnable() {
      // Invisible until SetInformation fades it in.
      GetComponent<CanvasGroup>().alpha = 0;
    }

    public void SetInformation(Image image, int amount) {
      prizeImage.sprite = image.sprite;
      amountImage.sprite = GetComponent<AmountTextProvider>().GetSprite(amount);
      FadeIn();
    }

    private void FadeIn() {
      var canvasFader = GetComponent<CanvasFader>();
      // Adds a CanvasFader on first use if the object lacks one.
      if (canvasFader == null) canvasFader = gameObject.AddComponent<CanvasFader>();
      canvasFader.SetFadingIn(0.07f);
    }

    public void GiveRewardToPlayer(ImageRewardType imageRewardType) {
      // Loads before adding and saves after, so the reward lands on the latest stored totals.
      // Reward types other than Money and GoldenRecords change nothing.
      PlayerProgress.LoadPlayerProgress();
      switch(imageRewardType.type) {
        case ImageRewardType.Type.Money:
          SavedPlayerVariables.instance.earnedMoney += imageRewardType.amount;
          break;
        case ImageRewardType.Type.GoldenRecords:
          SavedPlayerVariables.instance.earnedGoldenRecords += imageRewardType.amount;
          break;
      }

      PlayerProgress.SavePlayerProgress();
    }
  }
}
