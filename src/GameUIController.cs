/*
 * Drives the in-level HUD and pause menu. Start fills the label with the level number or survival
 * wave, runs the start countdown, loads the stored effect volume into the slider and switch icon,
 * locks the next-level button on the final level and shows or hides the tramp by mode and theme.
 * Escape toggles Pause and Resume through the shared GameManager, and the button handlers reload
 * GamePlay, open Map or move on to the next level. CountToStart holds Time.timeScale at zero while
 * it runs, and Pause does nothing while the scale is zero.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour {

    [SerializeField]
    public CanvasFader tablePause;
    private GameManager gameManager;
    [SerializeField]
    private GameObject draculaSmog;
    [SerializeField]
    private GameObject tramp;
    [Header ("Sliders")]
    [SerializeField]
    private Slider sound;
    [Header("Sprites")]
    [SerializeField]
    private Sprite soundOnSprite;
    [SerializeField]
    private Sprite soundOffSprite;
    [Header ("Images")]
    [SerializeField]
    private Image soundSwitchImage;
    [Header("Button(s)")]
    [SerializeField]
    private Button nextLevelButton;

    [Header("Count to start panel")]
    [SerializeField]
    private Image countToStartPanel;

    [SerializeField]
    private Text lvlNumber;
    [SerializeField]
    private Text levelWaveText;

    /// <summary>
    /// Pause sets this and Resume clears it, so each Escape press calls the other one.
    /// </summary>
    private bool isPaused;
    /// <summary>
    /// Realtime delay before the countdown panel appears. Added to timeOfAnimation, the freeze
    /// lasts 0.25 + 4.25 = 4.5 seconds.
    /// </summary>
    private const float timeToAnimation = 0.25f;
    private const float timeOfAnimation = 4.25f;
    /// <summary>
    /// Handle of the countdown started in Start or TryUnlockNextLevel. The LastRoutineCountToStart
    /// property exposes it so the running countdown can be reached from outside.
    /// </summary>
    private Coroutine lastRoutineCountToStart;

    public Coroutine LastRoutineCountToStart
    {
        get { return lastRoutineCountToStart; }
        set { lastRoutineCountToStart = value; }
    }

    public GameObject DraculaSmog
    {
        get { return draculaSmog; }
    }

    private void Start()
    {
        // Survival mode shows the wave counter read from EnemiesManager, and other modes show the
        // current level number. UpdateWaveCounter later overwrites the same label.
        if (!Data.instance.SurvivalLevel)
        {
            levelWaveText.text = "lvl";
            lvlNumber.text = Data.instance.CurrentPlayedLevel.ToString();
        }
        else
        {
            levelWaveText.text = "wave";
            lvlNumber.text = FindObjectOfType<EnemiesManager>().SurvivalWaveCounter.ToString();
        }
    
        // The countdown runs only when the level index is above zero.
        if (Unlock.numberLevelStatic > 0)
        {
            lastRoutineCountToStart = StartCoroutine(CountToStart());
        }
        // gameManager is taken from GameSetting here, so Pause, Resume and the scene-loading
        // handlers depend on Start having run first.
        gameManager = GameSetting.referenceGameManager;
        UpdateSoundSettings();
        SetupNextLevelButton();
        TrampDisable();
    }

    private void Update()
    {
        // Escape is ignored while maxUnlockedLevel is 0.
        if (Input.GetKeyDown(KeyCode.Escape) && SavedGameProgress.instance.maxUnlockedLevel != 0)
        {
            if (isPaused)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

    }

    public void UpdateWaveCounter(int waveNumber)
    {
        lvlNumber.text = waveNumber.ToString();
    }

    /// <summary>
    /// In story mode the tramp is hidden on cemetery and circus levels and otherwise keeps its
    /// state from the scene. In survival mode it is shown only for the Day and City themes.
    /// </summary>
    private void TrampDisable() {
        if (!Data.instance.SurvivalLevel) {
            if (Unlock.IsCemeteryLevel() || Unlock.IsCircusLevel())
                tramp.SetActive(false);
        }
        else {
            if (Data.instance.theme == Theme.Day || Data.instance.theme == Theme.City) {
                tramp.SetActive(true);
            }
            else
            {
                tramp.SetActive(false);
            }
        }
    }

    private void SetupNextLevelButton()
    {
        // The button keeps its scene setting unless this is level index 59 or the last level of
        // the current map.
        if (IsLastGameLevel() || GameSetting.IsLastMapLevel())
            nextLevelButton.interactable = false;
    }

    private bool IsLastGameLevel()
    {
        return Unlock.numberLevelStatic == 59;
    }

    public void Pause()
    {
        // A zero time scale, as during CountToStart, makes this call do nothing: no click sound,
        // no fade and no change to isPaused.
        if (Time.timeScale > 0f)
        {
            SoundManager.instance.PlaySoundClick();
            tablePause.SetFadingIn(0.12f);
            gameManager.PauseGame();
            isPaused = true;
        }
    }

    public void Resume()
    {
        SoundManager.instance.PlaySoundClick();
        tablePause.SetFadingOut(0.12f);
        gameManager.UnPauseGame();
        isPaused = false;
    }

    public void RestartGame()
    {
        SoundManager.instance.PlaySoundClick();
        gameManager.UnPauseGame();
        SceneManager.LoadScene("GamePlay");
        // LoadScene switches scenes at the end of the frame, so this clear still runs before the
        // new scene starts.
        AccuracyManager.instance.Clear();
    }

    public void ContinueGame()
    {
        SoundManager.instance.PlaySoundClick();
    }

    public void LoadMapScene()
    {
        SoundManager.instance.PlaySoundClick();
        gameManager.UnPauseGame();
        SceneManager.LoadScene("Map");
        AccuracyManager.instance.Clear();
    }

    public void LoadNextLevel()
    {
        SoundManager.instance.PlaySoundClick();
        gameManager.UnPauseGame();

        // Data's level is advanced before the reload, so the new GamePlay scene reads the next
        // level and its waves.
        TryUnlockNextLevel();
        SceneManager.LoadScene("GamePlay");
    }

    private void TryUnlockNextLevel()
    {
        // The level is capped at 59. Level 12 becomes 13 and takes cachedWaves[13], while 59 stays
        // 59 and takes its own waves again.
        if (Data.instance.CurrentPlayedLevel < 59)
        {
            Data.instance.CurrentPlayedLevel++;
        }

        Data.instance.Waves = Unlock.cachedWaves[Data.instance.CurrentPlayedLevel];
        lvlNumber.text = Data.instance.CurrentPlayedLevel.ToString();
        lastRoutineCountToStart = StartCoroutine(CountToStart());
    }

    public IEnumerator CountToStart()
    {
        // The waits must be realtime, because scaled waits would never finish while the time scale
        // is zero.
        Time.timeScale = 0f;
        yield return new WaitForSecondsRealtime(timeToAnimation);

        countToStartPanel.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(timeOfAnimation);
        countToStartPanel.gameObject.SetActive(false);

        Time.timeScale = 1f;
    }

    public void ActivateTable(GameObject table)
    {
        SoundManager.instance.PlaySoundClick();
        table.SetActive(true);
    }

    public void HideTable(GameObject table)
    {
        SoundManager.instance.PlaySoundClick();
        table.SetActive(false);
    }

    /// <summary>
    /// Passes the slider value straight to SoundManager. Nothing is written to PlayerPrefs here.
    /// </summary>
    public void ChangeSoundValue()
    {
        SoundManager.instance.UpdateVolumeSFX(sound.value);
    }

    public void SwitchSound()
    {
        // A missing "sfx" key reads as 0, so the first toggle turns effects on at volume 1.
        if (PlayerPrefs.GetFloat("sfx") > 0f)
        {
            PlayerPrefs.SetFloat("sfx", 0f);
            soundSwitchImage.sprite = soundOffSprite;
        }
        else
        {
            PlayerPrefs.SetFloat("sfx", 1f);
            soundSwitchImage.sprite = soundOnSprite;
        }
        UpdateSoundSettings();
    }

    private void UpdateSoundSettings()
    {
        // The slider follows the stored value. Any positive level shows the on sprite, and 0 or an
        // unset key shows the off sprite.
        sound.value = PlayerPrefs.GetFloat("sfx");
        if (sound.value > 0)
        {
            soundSwitchImage.sprite = soundOnSprite;
        }
        else
        {
            soundSwitchImage.sprite = soundOffSprite;
        }
    }
}
