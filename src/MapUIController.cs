/*
 * Runs the level map screen. Start removes the banner ad, loads saved progress, checks contracts,
 * and may then raise the finished-tour notification and the rate prompt. Opening a panel turns map
 * swiping off. PlayLevel fades the sound and darkens the transition overlay one step per frame in
 * Update. Once the overlay is opaque, Waves goes into Data and GamePlay loads asynchronously
 * behind a progress bar, so Waves must be set before PlayLevel is called.
 */
using System.Collections;
using System.Collections.Generic;
using Contracts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapUIController : MonoBehaviour
{
    [SerializeField]
    private GameObject beforePlayMenu;
    [SerializeField]
    private Image onTransitionBlackBackground;
    [SerializeField]
    private Image beforePlayingBlackBackground;
    [SerializeField]
    private GameObject radialProgressBar;
    [SerializeField]
    private GameObject rateGamePanel;

    private AsyncOperation async;
  
    /// <summary>
    /// Wave list passed to Data when the GamePlay scene is loaded.
    /// </summary>
    public List<EnemyInformation> Waves { get; set; }
    public int CurrentLevel { get; set; }
    /// <summary>
    /// While this is true, Update darkens the overlay every frame. It is cleared when the fade
    /// ends, so the load starts only once.
    /// </summary>
    private bool isLoadingLevel;

    private void Start()
    {
        FindObjectOfType<AddsController>().DestroyBannerAd();
        PlayerProgress.LoadGameProgress();
        ContractsManager.instance.CheckForUpdates();
        ShowFinishedTourMessage();
        ShowRateGamePanel();
        NotificationSystem.instance.CheckGameFinished();
    }

    private void Update()
    {
        if (isLoadingLevel)
        {
            MakeDarkBackground();
        }
    }

    private void ShowRateGamePanel()
    {
        // The prompt appears only at levels 8, 15, 30 and 45, and only until it has been shown. At
        // level 8 it opens at once and is saved. At the other levels it waits until the current
        // notification finishes.
        if (IsRateGamePanelActive() && SavedGameProgress.instance.rateGamePanelWasShown == false)
        {
            if (SavedGameProgress.instance.maxUnlockedLevel == 8)
            {
                rateGamePanel.SetActive(true);
                SavedGameProgress.instance.rateGamePanelWasShown = true;
                PlayerProgress.SaveGameProgress();
            }
            else
            {
                // The handler removes itself after its first call, so it responds to a single
                // notification.
                FindObjectOfType<NotificationSystem>().OnNotificationFinished += ShowRateGamePanelAfterNotification;
            }
        }
    }

    public void ShowRateGamePanelAfterNotification()
    {
        if (!SavedGameProgress.instance.isGameRated)
        {
            rateGamePanel.SetActive(true);
        }

        // The shown flags are saved even when the game is already rated, so the prompt is not
        // scheduled again.
        SavedGameProgress.instance.rateGamePanelWasShown = true;
        SavedGameProgress.instance.lastLevelNotificationShown = true;
        PlayerProgress.SaveGameProgress();
        FindObjectOfType<NotificationSystem>().OnNotificationFinished -= ShowRateGamePanelAfterNotification;
    }

    private bool IsRateGamePanelActive()
    {
        return (SavedGameProgress.instance.maxUnlockedLevel == 8 ||
        SavedGameProgress.instance.maxUnlockedLevel == 15 ||
        SavedGameProgress.instance.maxUnlockedLevel == 30 ||
        SavedGameProgress.instance.maxUnlockedLevel == 45) &&
        !SavedGameProgress.instance.isGameRated;
    }

    public void ActivateBeforePlayingBlackBackground(bool active)
    {
        beforePlayingBlackBackground.gameObject.SetActive(active);
        // Swiping is off while this overlay is visible and on again when it is hidden.
        SwipeManager.SwipeEnabled = !active;
    }

    public void ActivateTable(GameObject table)
    {
        // Toggles the panel. Opening it turns swiping off, but closing it through HideTable leaves
        // the swipe flag unchanged.
        if (table.activeInHierarchy)
        {
            HideTable(table);
            
        }
        else
        {
            table.SetActive(true);
            SwipeManager.SwipeEnabled = false;
        }
        SoundManager.instance.PlaySoundClick();
    }

    /// <summary>
    /// Same toggle and swipe rule as ActivateTable.
    /// </summary>
    public void ActivateSkillPanels(GameObject skillPanel)
    {
        if (skillPanel.activeInHierarchy)
        {
            HideTable(skillPanel);
        }
        else
        {
            skillPanel.SetActive(true);
            SwipeManager.SwipeEnabled = false;
        }
        SoundManager.instance.PlaySoundClick();
    }

    public void ActivateMusiciansPanel(GameObject musicianPanel)
    {
        if (musicianPanel.activeInHierarchy)
        {
            HideTable(musicianPanel);
        }
        else
        {
            musicianPanel.SetActive(true);
            SwipeManager.SwipeEnabled = false;
        }
        SoundManager.instance.PlaySoundClick();
    }


    public void ActivateBeforePlayMenu()
    {
        SoundManager.instance.PlaySoundClick();
        beforePlayMenu.SetActive(true);
        SwipeManager.SwipeEnabled = false;
    }

    public void HideTable(GameObject table)
    {
        SoundManager.instance.PlaySoundClick();
        table.SetActive(false);
    }

    public void RateGame()
    {
        HideTable(rateGamePanel);
        // The game is marked as rated and saved before the store page opens, which stops any
        // further rate prompts.
        SavedGameProgress.instance.isGameRated = true;
        PlayerProgress.SaveGameProgress();
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.PriroriaGames.MusicDefender");
    }

    public void LoadMenuScene()
    {
        SoundManager.instance.PlaySoundClick();
        SceneManager.LoadScene("MainMenu");
        SwipeManager.SwipeEnabled = false;
    }

    public void PlayLevel()
    {
        SoundManager.instance.PlaySoundClick();
        MakeSceneTransition();
    }

    private void MakeSceneTransition()
    {
        SoundManager.instance.FadeOut();
        // The overlay blocks clicks during the fade, so the panels behind it cannot be used.
        onTransitionBlackBackground.GetComponent<CanvasGroup>().blocksRaycasts = true;
        isLoadingLevel = true;
        SwipeManager.SwipeEnabled = false;
    }

    private void SetDataAndLoadScene()
    {
        FindObjectOfType<ShimmerCuller>().DisableAll();
        Data.instance.SetWavesInformation(Waves);
        AsyncLoadScene("GamePlay");
    }

    private void AsyncLoadScene(string sceneName)
    {
        FindObjectOfType<AddsController>().RequestBanner();
        radialProgressBar.SetActive(true);
        StartCoroutine(LoadLevelWithBar(sceneName));
    }

    private IEnumerator LoadLevelWithBar(string sceneName)
    {
        // The load is polled every frame until it is done. This controller never reads
        // async.progress.
        async = SceneManager.LoadSceneAsync(sceneName);

        while (!async.isDone)
        {
            yield return null;
        }
    }

    private void MakeDarkBackground()
    {
        // Alpha rises by 0.023 each frame. From 0 it reaches 0.989 after 43 frames and passes 1 on
        // the 44th, about 0.73 s at 60 frames per second. At that point the color is set to
        // Color.white and loading begins.
        float alphaOfColor = onTransitionBlackBackground.color.a + 0.023f;
        if (alphaOfColor < 1)
        {
            onTransitionBlackBackground.color = onTransitionBlackBackground.color.SetAlpha(alphaOfColor);
        }
        else
        {
            onTransitionBlackBackground.color = Color.white;
            isLoadingLevel = false;
            SetDataAndLoadScene();
        }
    }

    private bool CheckIsFinishedTour()
    {
        int maxUnlockedLevel = SavedGameProgress.instance.maxUnlockedLevel;
        // True on levels 15, 30 and 45 until the notification has been shown once. The flag is
        // saved before FinishTour runs.
        return (maxUnlockedLevel == 15 || maxUnlockedLevel == 30 || maxUnlockedLevel == 45) && SavedGameProgress.instance.isTourFinishedNotificationShown == false;
    }

    private void ShowFinishedTourMessage()
    {
        if (CheckIsFinishedTour())
        {
            SavedGameProgress.instance.isTourFinishedNotificationShown = true;
            PlayerProgress.SaveGameProgress();
            NotificationSystem.instance.FinishTour();
            
        }
    }

    public void ShowBackground(GameObject table)
    {
        // The table must carry an Image. Showing the background makes it half transparent and lets
        // it catch clicks. Hiding it makes it invisible and lets clicks pass through.
        Image backGround = table.GetComponent<Image>();
        backGround.raycastTarget = true;
        backGround.color = backGround.color.SetAlpha(0.5f);
    }

    public void HideBackGround(GameObject table)
    {
        Image backGround = table.GetComponent<Image>();
        backGround.color = backGround.color.SetAlpha(0);
        backGround.raycastTarget = false;
    }
}
