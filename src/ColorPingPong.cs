/*
 * Drives a UI Graphic's colour from its current value to startColor, optionally holds it there,
 * then moves it to endColor and removes itself. Go must run before the first Update, since it
 * supplies the Graphic and all the settings; mode starts at ToStartColor, the enum's default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Graphic))]
[DisallowMultipleComponent]
public class ColorPingPong : MonoBehaviour
{
    public enum Mode { ToStartColor, Waiting, ToEndColor }

    Mode mode;
    Graphic graphic;
    Color startColor;
    Color endColor;
    float pauseTime;
    float lerpingSpeed;
    float threshold;

    void Update()
    {
        if (mode == Mode.ToStartColor)
        {
            HandleToStartColor();
        }
        else if (mode == Mode.ToEndColor)
        {
            HandleToEndColor();
        }
    }

    void HandleToStartColor()
    {
        // LerpUnclamped closes lerpingSpeed of the gap each frame, so with 0.04 a channel gap of 1
        // drops under 0.03 after about 86 frames; the speed therefore depends on frame rate.
        graphic.color = Color.LerpUnclamped(graphic.color, startColor, lerpingSpeed);

        if (graphic.color.GetMaxColorDifference(startColor, true) < threshold)
        {
            if (pauseTime > 0)
                StartCoroutine(WaitToSwitchColor());
            else
                mode = Mode.ToEndColor;
        }
    }

    void HandleToEndColor()
    {
        graphic.color = Color.LerpUnclamped(graphic.color, endColor, lerpingSpeed);

        if (graphic.color.GetMaxColorDifference(endColor, true) < threshold)
        {
            // Removes only this component; the Graphic keeps its colour near endColor.
            Destroy(this);
        }
    }

    IEnumerator WaitToSwitchColor()
    {
        // Waiting matches neither branch in Update, which stops the lerping and keeps the check in
        // HandleToStartColor from starting a second coroutine.
        mode = Mode.Waiting;
        yield return new WaitForSecondsRealtime(pauseTime);
        mode = Mode.ToEndColor;
    }

    public void Go(Color startColor, Color endColor, float pauseTime = 0, float lerpingSpeed = 0.04f, float threshold = 0.03f)
    {
        graphic = GetComponent<Graphic>();
        this.startColor = startColor;
        this.endColor = endColor;
        this.pauseTime = pauseTime;
        this.lerpingSpeed = lerpingSpeed;
        this.threshold = threshold;
    }
}
