/*
 * Picks a day or night background from the device clock on start. Every quarter second it then
 * checks whether the current hour and minute match the configured night or day transition, and
 * during that minute it fades the image tint one step per check before swapping the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class DayNightCycleMenu : MonoBehaviour {

    [SerializeField] private Sprite backgroundDay;
    [SerializeField] private Sprite backgroundNight;
    [SerializeField] private float hourOfNightTransition;
    [SerializeField] private float minutesOfNightTransition;
    [SerializeField] private float hourOfDayTransition;
    [SerializeField] private float minutesOfDayTransition;

    private Image image;
    private byte currentColor = 255;
    [SerializeField] private float bottomDayRange = 20;
    [SerializeField] private float topDayRange = 6;

    private void Start()
    {
        image = GetComponent<Image>();

        // With the default ranges of 20 and 6, hours 21 to 23 and 0 to 5 give the night sprite,
        // while hours 6 through 20 fall to the day branch.
        if (DateTime.Now.Hour > bottomDayRange || DateTime.Now.Hour < topDayRange) {
            image.sprite = backgroundNight;
        }
        else if (DateTime.Now.Hour < bottomDayRange || DateTime.Now.Hour > topDayRange)
        {
            image.sprite = backgroundDay;
        }
        StartCoroutine(TimeCheck());
    }

    private IEnumerator TimeCheck()
    {
        while (true)
        {
            bool nightTransitioning = false;
            if (DateTime.Now.Hour == hourOfNightTransition)
            {
                if (DateTime.Now.Minute == minutesOfNightTransition)
                {
                    // The tint drops by one per check from 255 to 100, which is 155 checks at 0.25
                    // seconds or about 39 seconds, so the sprite swaps within the configured
                    // minute.
                    if (currentColor > 100)
                    {
                        currentColor--;
                        image.color = new Color32(currentColor, currentColor, currentColor, 255);
                    }
                    else
                    {
                        image.sprite = backgroundNight;
                    }
                    nightTransitioning = true;
                }
            }
            // The flag keeps the day fade from running in the same check when both transitions are
            // set to the same hour and minute.
            if (!nightTransitioning && DateTime.Now.Hour == hourOfDayTransition)
            {
                if (DateTime.Now.Minute == minutesOfDayTransition)
                {
                    if (currentColor < 255)
                    {
                        currentColor++;
                        image.color = new Color32(currentColor, currentColor, currentColor, 255);
                    }
                    else
                    {
                        image.sprite = backgroundDay;
                    }
                }
            }
            yield return new WaitForSeconds(0.25f);
        }
    }
}
