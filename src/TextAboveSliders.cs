using UnityEngine;
using UnityEngine.UI;

public class TextAboveSliders : MonoBehaviour
{
    // Testing Cheats helper class for debugging purposes

    public Text textAboveSlider;
    public Slider sliderToAttachText;

    void Update()
    {
        textAboveSlider.text = sliderToAttachText.value.ToString();
    }
}
