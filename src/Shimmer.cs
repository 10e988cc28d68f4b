/*
 * Animates a shine across a UI Image by scrolling the offset of a second texture in a per-object
 * copy of a shimmer material. SideToSide and PingPong scroll continuously based on level time. A
 * single pass is started by Once on Awake, by OnEveryEnabled on each enable, or by ForcePlay; it
 * moves the offset from a start position past a limit and then raises StoppedPlayingOnce. Outside
 * a pass, the other modes do not move the shine. WaitForShimmer listens for that event so a
 * coroutine can yield until a pass ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Shimmer : MonoBehaviour
{
    private enum Direction
    {
        LeftToRight,
        RightToLeft
    }
    private enum Mode
    {
        SideToSide,
        PingPong,
        OnEveryEnabled,
        Once,
        OnlyWhenForced
    }

    [SerializeField]
    private Mode mode;
    [SerializeField]
    private Direction direction;
    [SerializeField]
    private float speed = .7f;
    [SerializeField]
    private float range = 4f;
    [SerializeField]
    private float delayInSeconds;
    [SerializeField]
    private Material shimmerMaterial;
    [SerializeField]
    private Texture shimmerTexture;
    /// <summary>
    /// Updates run on every skipFrames-th physics step, and both 0 and 1 mean every step.
    /// </summary>
    [SerializeField]
    private uint skipFrames;
    private int frames;

    private Image image;
    private bool isDelayed;
    private Material cachedMaterial;
    private float timeSinceLoad;
    private bool playingOnce;

    private static string shimmerNameInMaterial = "_MainTex2";

    /// <summary>
    /// Fired each time the shimmer has finished playing itself a single time.
    /// </summary>
    public Action StoppedPlayingOnce;

    public bool IsCullable = true;

    private void Awake()
    {
        image = GetComponent<Image>();

        if (mode == Mode.Once)
        {
            playingOnce = true;
        }
    }

    void OnEnable()
    {
        SetupImageMaterial();
        timeSinceLoad = Time.timeSinceLevelLoad;

        if (mode == Mode.OnEveryEnabled)
        {
            playingOnce = true;
        }

        SetShimmerToStartingPosition();

        // A positive delay pauses FixedUpdate until WaitForDelay finishes, which also restarts the
        // timing of the pass.
        if (delayInSeconds > 0f)
        {
            isDelayed = true;
            StartCoroutine(WaitForDelay());
        }
    }

    private void SetShimmerToStartingPosition()
    {
        // Starts at x .75 for left to right and at -.75 otherwise.
        image.material.SetTextureOffset(shimmerNameInMaterial, new Vector2(direction == Direction.LeftToRight ? .75f : -.75f, 0));
    }

    private void OnDisable()
    {
        playingOnce = false;
    }

    void FixedUpdate()
    {
        if (isDelayed)
        {
            return;
        }

        frames++;
        if (frames >= skipFrames)
        {
            frames = 0;
        }
        else
        {
            return;
        }

        if (playingOnce)
        {
            float oldOffset = image.material.GetTextureOffset(shimmerNameInMaterial).x;
            // Moving left to right, the offset falls from .75 until it passes -2.5 × range, which
            // is -10 with the default range of 4.
            if (oldOffset > -2.5f * range)
            {
                // The step grows with the time since enable or since the delay ended, so a pass
                // speeds up; ForcePlay does not reset that time.
                float offsetByDeltaTime = Mathf.Abs(Time.timeSinceLevelLoad - timeSinceLoad) * speed * Time.deltaTime;
                UpdateOffset(oldOffset - (direction == Direction.LeftToRight ? offsetByDeltaTime : -offsetByDeltaTime));
            }
            else
            {
                playingOnce = false;
                StoppedPlayingOnce?.Invoke();
            }
        }
        else
        {
            HandleNormalShimmering();
        }
    }

    private void HandleNormalShimmering()
    {
        switch (mode)// Control shimmer motion and direction
        {
            case Mode.SideToSide:
                {
                    // Wraps a linear ramp into (-range/2, range/2]; at 1 s with speed .7 and range
                    // 4, -(0.7 - 2) gives 1.3.
                    float offsetX = -(Time.timeSinceLevelLoad * speed % range - range * .5f);
                    UpdateOffset(direction == Direction.LeftToRight ? offsetX : -offsetX);
                    break;
                }
            case Mode.PingPong:
                {
                    // Swings back and forth between -range/2 and range/2, e.g. -2 to 2 with the
                    // default range.
                    float offsetX = Mathf.PingPong(Time.timeSinceLevelLoad * speed, range) - range * .5f;
                    UpdateOffset(offsetX);
                    break;
                }
        }
    }

    private IEnumerator WaitForDelay()
    {
        yield return new WaitForSeconds(delayInSeconds);
        timeSinceLoad = Time.timeSinceLevelLoad;
        isDelayed = false;
    }

    private void SetupImageMaterial()
    {
        // The first enable stores the image's own material; later enables destroy the previous
        // shimmer copy unless ResetMaterial has already put the stored material back.
        if (cachedMaterial == null)
        {
            cachedMaterial = image.material;
        }
        else if (image.material != cachedMaterial)
        {
            Destroy(image.material);
        }
        // Each enable scrolls a fresh copy, so the shared shimmerMaterial asset is never changed.
        image.material = Instantiate(shimmerMaterial);
        image.material.SetTexture(shimmerNameInMaterial, shimmerTexture);
        image.material.name = shimmerMaterial.name + "_" + mode;
    }

    private void UpdateOffset(float offsetX)
    {
        image.material.SetTextureOffset(shimmerNameInMaterial, new Vector2(offsetX, 0f));
    }

    public void ForcePlay()
    {
        playingOnce = true;
    }

    public void ResetMaterial()
    {
        // Puts back the material stored on the first enable.
        image.material = cachedMaterial;
    }
}

/// <summary>
/// Custom yield that keeps a coroutine suspended until the given shimmer raises StoppedPlayingOnce,
/// then unsubscribes so later passes do not affect it.
/// </summary>
public class WaitForShimmer : CustomYieldInstruction
{
    private Shimmer awaitingShimmer;
    private bool waiting;

    public override bool keepWaiting => waiting;

    public WaitForShimmer(Shimmer shimmer)
    {
        awaitingShimmer = shimmer;
        waiting = true;
        // Subscribes immediately so the end of a pass already started by ForcePlay is still
        // caught.
        awaitingShimmer.StoppedPlayingOnce += WaitingFinished;
    }

    private void WaitingFinished()
    {
        waiting = false;
        awaitingShimmer.StoppedPlayingOnce -= WaitingFinished;
    }
}
