/*
 * Shows the next time to try again. The panel turns invisible on enable, and SetNextHour writes
 * the hour into the message (14 gives "Try again today at 14:00", with no zero padding) and then
 * fades the panel in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WheelOfFortune
{
    public class WheelOfFortuneCooldownTimer : MonoBehaviour
    {
        [SerializeField] private Text cooldownText;

        private const string textBegin = "Try again today at ";
        private const string textEnd = ":00";

        private void OnEnable()
        {
            GetComponent<CanvasGroup>().alpha = 0f;
        }

        public void SetNextHour(int hour)
        {
            cooldownText.text = textBegin + hour + textEnd;
            FadeIn();
        }

        private void FadeIn()
        {
            CanvasFader fader = gameObject.GetOrAddComponent<CanvasFader>();
            fader.SetFadingIn(0.07f);
        }
    }
}
