/*
 * Runs one level button on the map. From the saved highest unlocked level, it decides whether the
 * button shows as locked, unlocked, newly unlocking or as the tutorial entry, and which jump
 * animation it plays. Pressing it records the chosen level in Data.instance, hands its waves to
 * the map UI controller and fills a static cache of every level's waves once. The static Is…Level
 * helpers classify the level now being played by its number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Unlock : MonoBehaviour
{
    /// <summary>
    /// Reads and writes Data.instance.CurrentPlayedLevel directly, so it holds no state of its own.
    /// </summary>
    public static int numberLevelStatic { get { return Data.instance.CurrentPlayedLevel; } set { Data.instance.CurrentPlayedLevel = value; } }
    public static List<EnemyInformation>[] cachedWaves;

    [SerializeField]
    private int levelNumber;
    [SerializeField]
    private GameObject levelUnlock;
    [SerializeField]
    private GameObject levelLock;
    [SerializeField]
    private GameObject padlock;
    [SerializeField]
    private MapUIController uiController;

    private List<EnemyInformation> waves;

    private const string ANIM_CAN_JUMP = "canJump";
    private const string ANIM_WAS_BEATEN = "wasBeaten";
    private const string ANIM_UNLOCK_LEVEL = "Unlock";
    private const string ANIM_PADLOCK_UNLOCK = "PadlockUnlock";
    private const string ANIM_TUTORIAL_GUITAR = "GuitarAnimation";

    public bool IsUnlocked { get; private set; }
    public int LevelNumber { get { return levelNumber; } }

    private void Start()
    {
        TryUnlockLevel();
        ButtonJump();
    }

    private void ButtonJump()
    {
        //Controls when the button will jump with an animation depends what level is animate to
        int maxUnlockedLevel = SavedGameProgress.instance.maxUnlockedLevel;
        // Only the button equal to the saved maximum jumps; lower ones are marked beaten.
        GetComponent<Animator>().SetBool(ANIM_CAN_JUMP, maxUnlockedLevel == levelNumber);
        if (maxUnlockedLevel > levelNumber) { GetComponent<Animator>().SetBool(ANIM_WAS_BEATEN, true); }
    }

    private void TryUnlockLevel()
    {
        int maxUnlockedLevel = SavedGameProgress.instance.maxUnlockedLevel;

        // With fresh progress, level 0 becomes the tutorial button with the guitar animation.
        if (maxUnlockedLevel == 0 && levelNumber == 0)
        {
            UnlockTutorialTag();
        }
        else
        {
            if (maxUnlockedLevel - 1 == levelNumber)
            {
                levelLock.SetActive(false);
                levelUnlock.SetActive(true);
                IsUnlocked = true;
            }

            // With a saved maximum of 5, levels 0–4 show unlocked, level 5 plays the unlock
            // animation and swaps after a second, and levels from 6 upward stay locked.
            if (maxUnlockedLevel > levelNumber)
            {
                levelLock.SetActive(false);
                levelUnlock.SetActive(true);
                IsUnlocked = true;
            }
            else if (maxUnlockedLevel == levelNumber)
            {
                levelLock.GetComponent<Animator>().SetTrigger(ANIM_UNLOCK_LEVEL);
                padlock.GetComponent<Animator>().SetTrigger(ANIM_PADLOCK_UNLOCK);
                StartCoroutine(WaitAndUnlockLevel());
                // IsUnlocked is true at once, before the one-second visual swap finishes.
                IsUnlocked = true;
            }
            else
            {
                levelLock.SetActive(true);
                levelUnlock.SetActive(false);
            }
        }
    }

    private void UnlockTutorialTag()
    {
        levelLock.SetActive(false);
        levelUnlock.SetActive(true);
        IsUnlocked = true;
        levelUnlock.GetComponent<Animator>().SetTrigger(ANIM_TUTORIAL_GUITAR);
    }

    public void UpgradeSkillsBeforePlaying()
    {
        numberLevelStatic = levelNumber;
        uiController.CurrentLevel = numberLevelStatic;
        uiController.ActivateBeforePlayingBlackBackground(true);
        Data.instance.CurrentPlayedLevel = LevelNumber;
        Data.instance.SurvivalLevel = false;

        if (GetComponent<Wave>() != null)
        {
            waves = GetComponent<Wave>().Waves;
        }

        uiController.Waves = waves;
        CacheWaves();
    }

    private static void CacheWaves()
    {
        // Filled only on the first call and kept in a static field afterwards.
        if (cachedWaves != null) return;

        Unlock[] unlocks = FindObjectOfType<UnlocksList>().Unlocks;
        // Requires UnlocksList to hold at least 60 entries, each with a Wave component, for this
        // loop to complete.
        cachedWaves = new List<EnemyInformation>[60];

        for (int i = 0; i < cachedWaves.Length; ++i)
        {
            cachedWaves[i] = unlocks[i].GetComponent<Wave>().Waves;
        }
    }

    public static bool IsNightLevel()
    {
        // Levels 30–44 are night; with day 0–14, circus 15–29 and cemetery 45 upward, each
        // non-negative number falls in exactly one range.
        return (numberLevelStatic <= 44 && numberLevelStatic > 29);
    }

    public static bool IsCemeteryLevel()
    {
        return (numberLevelStatic > 44);
    }

    public static bool IsCircusLevel()
    {
        return (numberLevelStatic > 14 && numberLevelStatic <= 29);
    }

    private IEnumerator WaitAndUnlockLevel()
    {
        yield return new WaitForSeconds(1f);
        levelLock.SetActive(false);
        levelUnlock.SetActive(true);
    }

    public static bool IsDayLevel()
    {
        return (Unlock.numberLevelStatic <= 14);
    }
}
