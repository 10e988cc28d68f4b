/*
 * Fades a CanvasGroup's alpha toward 1 or 0 each frame by lerping a fixed fraction of the
 * remaining gap. It snaps to the end value near the limit and sets the mode back to None, which is
 * what WaitForCanvasFader polls for.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
[DisallowMultipleComponent]
public class CanvasFader : MonoBehaviour {

    CanvasGroup canvasGroup;

    public FadingMode fadingMode = FadingMode.None;

    float fadeSpeed = 0.12f;

    void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Update() {
        switch(fadingMode) {
            case FadingMode.FadingIn:
                HandleFadingIn();
                break;
            case FadingMode.FadingOut:
                HandleFadingOut();
                break;
        }
    }

    void HandleFadingIn() {
        // The blend is applied per frame, not per second, so fade time depends on frame rate. At
        // 0.12, going from 0 past 0.98 takes 31 frames, because 0.88^31 is about 0.019.
        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 1, fadeSpeed);
        if(canvasGroup.alpha > .98f)
        {
            canvasGroup.alpha = 1;
            fadingMode = FadingMode.None;
        }
    }

    void HandleFadingOut() {
        canvasGroup.alpha = Mathf.Lerp(canvasGroup.alpha, 0, fadeSpeed);
        if (canvasGroup.alpha < .02f)
        {
            canvasGroup.alpha = 0;
            fadingMode = FadingMode.None;
        }
    }


    /// <summary>
    /// The CanvasGroup is fetched again here so that a call made before Awake still has it. Input
    /// is enabled at once, before the fade has finished.
    /// </summary>
    public void SetFadingIn(float fadeSpeed = .12f) {
        this.fadeSpeed = fadeSpeed;
        canvasGroup = GetComponent<CanvasGroup>();
        fadingMode = FadingMode.FadingIn;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
    }

    public void SetFadingOut(float fadeSpeed = .12f) {
        this.fadeSpeed = fadeSpeed;
        fadingMode = FadingMode.FadingOut;
        // Input is blocked as soon as the fade-out begins.
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// Jumps straight to the end value of any fade in progress and stops it.
    /// </summary>
    public void Rewind() {
        if(fadingMode == FadingMode.FadingIn) {
            canvasGroup.alpha = 1;
        } else if(fadingMode == FadingMode.FadingOut) {
            canvasGroup.alpha = 0;
        }

        fadingMode = FadingMode.None;
    }

    public enum FadingMode {
        FadingIn, FadingOut, None
    }

}
