/*
 * Main menu screen. It keeps the master mute button in step with the stored "sound" preference. On
 * play, it fades a black overlay in and then loads Map asynchronously with a progress image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    [SerializeField]
    private Button muteButton;
    [SerializeField]
    private Sprite onSoundImage;
    [SerializeField]
    private Sprite offSoundImage;
    private Image muteButtonImage;
    private AsyncOperation async;
    private bool isSoundOn = true;
    private Color colorImage;
    [SerializeField]
    private Image radialProgressBar;
    [SerializeField]
    private Image transitionBlackBackground;

    private void Start()
    {
        muteButtonImage = muteButton.GetComponent<Image>();
        // A stored 0 or a missing key means sound on, and 1 means muted. AudioListener.volume is
        // set to match.
        if (PlayerPrefs.GetInt("sound") == 0)
        {
            muteButtonImage.sprite = onSoundImage;
            isSoundOn = true;
            AudioListener.volume = 1f;
        }
        else
        {
            muteButtonImage.sprite = offSoundImage;
            isSoundOn = false;
            AudioListener.volume = 0;
        }
    }

    public void ToggleMasterVolume()
    {
        isSoundOn = !isSoundOn;
        if (isSoundOn)
        {
            AudioListener.volume = 1f;
            PlayerPrefs.SetInt("sound", 0);
            muteButtonImage.sprite = onSoundImage;
        }
        else
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("sound", 1);
            muteButtonImage.sprite = offSoundImage;
        }
    }

    public void LoadMapScene()
    {
        SoundManager.instance.PlaySoundClick();
        StartCoroutine(MakeBlackBackground());
    }

    private IEnumerator MakeBlackBackground()
    {
        transitionBlackBackground.GetComponent<CanvasGroup>().blocksRaycasts = true;
        WaitForSeconds blackeningDelay = new WaitForSeconds(0.01f);
        // Alpha rises by 0.1 per pass until it exceeds 1, so starting from 0 it takes about eleven
        // passes. Each pass waits 0.01 scaled seconds, at least one frame. The overlay blocks
        // clicks the whole time.
        while (transitionBlackBackground.GetComponent<Image>().color.a <= 1)
        {
            colorImage = transitionBlackBackground.GetComponent<Image>().color;
            colorImage.a += 0.1f;
            transitionBlackBackground.GetComponent<Image>().color = colorImage;
            yield return blackeningDelay;
        }
        AsyncLoadScene("Map");
    }

    private void AsyncLoadScene(string sceneName)
    {
        FindObjectOfType<AddsController>().RequestBanner();
        radialProgressBar.gameObject.SetActive(true);
        StartCoroutine(LoadSceneWithBar(sceneName));
    }

    /// <summary>
    /// The async load is polled once per frame until it finishes.
    /// </summary>
    private IEnumerator LoadSceneWithBar(string sceneName)
    {
        async = SceneManager.LoadSceneAsync(sceneName);
        while (!async.isDone)
        {
            yield return null;
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void MoreGames()
    {
        AdsControl.Instance.showAds();
    }
}
