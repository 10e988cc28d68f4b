/*
 * Drives one survival-mode button on the map. When enabled, it compares saved campaign progress
 * with the last level of its theme and, if the player is far enough, reveals the unlocked button
 * with its best time. The unlock animation plays only the first time, which is remembered in a
 * saved bitset with separate bits for the map and non-map copy of each theme. Pressing the button
 * fills Data.instance for a survival run and passes this object's shuffled waves to the map UI
 * controller.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SurvivalLevel : MonoBehaviour
{
    private const string ANIM_UNLOCK_LEVEL = "Unlock";
    private const string ANIM_PADLOCK_UNLOCK = "PadlockUnlock";

    public Theme theme;
    public bool isOnMap;
    public GameObject levelLock;
    public GameObject levelUnlock;
    public GameObject timeText;
    public GameObject padlock;

    private MapUIController uiController;
    private List<EnemyInformation> waves;

    private void OnEnable()
    {
        uiController = FindObjectOfType<MapUIController>();

        TryUnlockSurvivalMode();
    }

    public void TryUnlockSurvivalMode()
    {
        switch (theme)
        {
            case Theme.Day:
                if (SavedGameProgress.instance.maxUnlockedLevel > GameSetting.END_LEVEL_HOMETOWN)
                {
                    StartCoroutine(UnlockTheme(0));
                }
                break;
            case Theme.Circus:
                if (SavedGameProgress.instance.maxUnlockedLevel > GameSetting.END_LEVEL_CIRCUS)
                {
                    StartCoroutine(UnlockTheme(1));
                }
                break;
            case Theme.City:
                if (SavedGameProgress.instance.maxUnlockedLevel > GameSetting.END_LEVEL_CITY)
                {
                    StartCoroutine(UnlockTheme(2));
                }
                break;
            case Theme.Cementery:
                // Cemetery uses >= here, while the other themes need a level beyond their last
                // one.
                if (SavedGameProgress.instance.maxUnlockedLevel >= GameSetting.END_LEVEL_CEMETERY)
                {
                    StartCoroutine(UnlockTheme(3));
                }
                break;
        }
    }

    private IEnumerator UnlockTheme(int worldIndex)
    {
        int index = GetBitsetWorldIndex(worldIndex);

        // The flag is set and saved before the wait, so leaving mid-animation still counts it as
        // played.
        if (!SavedGameProgress.instance.themeAnimationPlayerArray.Get(index))
        {
            levelLock.GetComponent<Animator>().SetTrigger(ANIM_UNLOCK_LEVEL);
            padlock.GetComponent<Animator>().SetTrigger(ANIM_PADLOCK_UNLOCK);
            SavedGameProgress.instance.themeAnimationPlayerArray.Set(index, true);
            PlayerProgress.SaveGameProgress();
            yield return new WaitForSeconds(1f);
        }

        levelLock.SetActive(false);
        levelUnlock.SetActive(true);
        timeText.SetActive(true);
        // The best time comes from the PlayerPrefs key "<theme>_Time", which defaults to 0 when
        // absent and then shows as 0:00.
        timeText.GetComponent<Text>().text = FloatToTimeString(PlayerPrefs.GetFloat(theme.ToString() + "_Time"));
        yield return null;
    }

    private int GetBitsetWorldIndex(int worldIndex)
    {
        // Two bits per theme, e.g. Circus (1) on the map gives index 3 and off the map gives 2.
        int index = worldIndex * 2;
        if (isOnMap) index++;
        return index;
    }

    string FloatToTimeString(float time)
    {
        // Truncates to whole seconds, so 125.7 becomes "2:05".
        return string.Format("{0}:{1:00}", (int)time / 60, (int)time % 60);
    }

    public void UpgradeSkillsBeforePlaying()
    {
        uiController.ActivateBeforePlayingBlackBackground(true);
        Data.instance.SurvivalLevel = true;
        Data.instance.theme = theme;
        // The theme's integer value indexes this array, so Day through Cementery must be 0–3 in
        // that order.
        Data.instance.CurrentPlayedLevel = new[] { GameSetting.END_LEVEL_HOMETOWN, GameSetting.END_LEVEL_CIRCUS, GameSetting.END_LEVEL_CITY, GameSetting.END_LEVEL_CEMETERY }[(int)theme];

        // Without a Wave component, whatever waves held before (null at first) is passed on.
        if (GetComponent<Wave>() != null)
        {
            waves = GetComponent<Wave>().Waves;
            waves.Shuffle();
        }

        uiController.Waves = waves;
    }
}
