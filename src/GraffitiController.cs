/*
 * Shows a graffiti as a row of sprites that fade in one after another, driven by a target fill
 * that UpdateAmount raises and projectile hits lower. Each fixed step eases the current sprite's
 * alpha toward that target. Near full it moves on to the next sprite, near empty it steps back to
 * the previous one, and each move fires the matching event with the index being left.
 */
using UnityEngine;

public class GraffitiController : MonoBehaviour
{
    /// <summary>
    /// Listeners receive the index that was current just before the change.
    /// </summary>
    public delegate void OnIndexChanged(int finishedIndex);
    public OnIndexChanged OnIndexIncremented;
    public OnIndexChanged OnIndexDecremented;

    [SerializeField] SpriteRenderer[] graffitiRenderers;
    public int CurrentIndex { get; private set; }

    float currentFillAmount;
    float targetFillAmount;
    const float lerpingSpeed = 0.15f;
    const float threshold = 0.001f;

    void Awake()
    {
        graffitiRenderers[CurrentIndex].color = Color.white.SetAlpha(0);
        currentFillAmount = threshold;
        targetFillAmount = threshold;
    }

    void FixedUpdate()
    {
        // With factor 0.15, easing from 0.001 toward 1 gives 0.001 + 0.15 × 0.999 ≈ 0.151 after
        // one step.
        currentFillAmount = Mathf.LerpUnclamped(currentFillAmount, targetFillAmount, lerpingSpeed);
        graffitiRenderers[CurrentIndex].color = graffitiRenderers[CurrentIndex].color.SetAlpha(currentFillAmount);
        if (currentFillAmount < threshold)
        {
            if (CurrentIndex > 0)
            {
                Invoke(OnIndexDecremented, CurrentIndex);
                CurrentIndex--;
                // The previous sprite resumes just under full alpha, and the sprite left behind
                // keeps its near-zero alpha.
                currentFillAmount = 1 - threshold;
                targetFillAmount = 1 - threshold;
            }
        }
        else if (currentFillAmount > 1 - threshold)
        {
            if (CurrentIndex < graffitiRenderers.Length - 1)
            {
                Invoke(OnIndexIncremented, CurrentIndex);
                CurrentIndex++;
                currentFillAmount = threshold;
                targetFillAmount = threshold;
            }
            else
            {
                // On the last sprite the target is pinned at 1 so it stays fully shown.
                targetFillAmount = 1;
            }
        }
    }

    public void UpdateAmount(float delta)
    {
        targetFillAmount = Mathf.Clamp(targetFillAmount + delta, 0, 1);
    }

    void Invoke(OnIndexChanged onIndexChanged, int finishedIndex) => onIndexChanged?.Invoke(finishedIndex);

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("drummerProjectile"))
            UpdateAmount(-0.1f);
        else if (collision.CompareTag("projectile"))
            UpdateAmount(-0.01f);
    }
}
