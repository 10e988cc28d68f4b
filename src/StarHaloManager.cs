/*
 * Makes the child star sprites twinkle. Every 0.8 s a coroutine picks one random star and marks it
 * to brighten, and FixedUpdate moves each marked star's colour toward full alpha, then back to the
 * dim resting alpha. Two int bit masks hold each star's phase, with bit i standing for child
 * renderer i, so each star is idle, brightening or dimming.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarHaloManager : MonoBehaviour
{
    SpriteRenderer[] haloRenderers;

    /// <summary>
    /// Bit i set means renderer i is brightening toward otherColor.
    /// </summary>
    int isChangingToOther;
    /// <summary>
    /// Bit i set means renderer i is fading back to normalColor; the bit is cleared once the star
    /// arrives, which makes it idle again.
    /// </summary>
    int isChangingBack;

    [SerializeField]
    private int speed = 4;

    Color otherColor = new Color(0.75f, 0.75f, 0.75f, 1);
    Color normalColor = new Color(0.75f, 0.75f, 0.75f, 0.3f);

    private void Awake()
    {
        haloRenderers = GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < haloRenderers.Length; i++)
        {
            haloRenderers[i].color = normalColor;
        }
        StartCoroutine(StarsTwinkling());
    }

    IEnumerator StarsTwinkling()
    {
        WaitForSeconds twinkleDelay = new WaitForSeconds(0.8f);
        while (true)
        {
            int randomStarIndex = Random.Range(0, haloRenderers.Length);

            // A star already mid-twinkle is left alone, so a tick that picks it brightens nothing.
            if(!GetBit(isChangingToOther, randomStarIndex) && !GetBit(isChangingBack, randomStarIndex))
            {
                isChangingToOther = SetBit(isChangingToOther, randomStarIndex, true);
            }

            yield return twinkleDelay;
        }
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < haloRenderers.Length; i++)
        {
            if (GetBit(isChangingToOther, i))
            {
                // Lerp closes Time.deltaTime * speed of the remaining gap each physics step, for
                // example 0.02 * 4 = 8 %; because it never lands exactly on the target, the 0.01
                // alpha test is what ends the phase.
                haloRenderers[i].color = Color.Lerp(haloRenderers[i].color, otherColor, Time.deltaTime * speed);

                if(Mathf.Abs(haloRenderers[i].color.a - otherColor.a) < 0.01f)
                {
                    isChangingBack = SetBit(isChangingBack, i, true);
                    isChangingToOther = SetBit(isChangingToOther, i, false);
                }
            }
            else if (GetBit(isChangingBack, i))
            {
                haloRenderers[i].color = Color.Lerp(haloRenderers[i].color, normalColor, Time.deltaTime * speed);

                if (Mathf.Abs(haloRenderers[i].color.a - normalColor.a) < 0.01f)
                {
                    isChangingBack = SetBit(isChangingBack, i, false);
                }
            }
        }
    }

    bool GetBit(int v, int pos)
    {
        return (v & (1 << pos)) != 0;
    }

    int SetBit(int v, int pos, bool value)
    {
        if (value)
        {
            //set to true; bitwise OR with new bit
            return v |= 1 << pos;
        }
        else
        {
            //set to false; bitwise AND with inverse of new bit
            return v &= ~(1 << pos);
        }
    }
}
