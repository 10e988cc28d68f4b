/*
 * Keeps one persistent AudioSource that plays a background theme and layers one-shot sound effects
 * over it. The first instance to wake becomes the static instance, survives scene loads and starts
 * the main theme. From Start on, it listens for scene loads and swaps the theme by scene name,
 * using the clip stored earlier through SetMusicTheme for GamePlay. The effect volume is saved in
 * PlayerPrefs under "sfx" and applied to every one-shot, while FadeOut and PitchDownSound change
 * the theme's volume or pitch over time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    private AudioClip mainTheme;
    [SerializeField]
    private AudioClip enemyAttack, click, unclick, claimSound, popBubbleSound, shootPlayer,
          buy, win, over, hit;

    [SerializeField]
    public float volumeSFX;
    private float startVolume;
    bool fadeOut;

    AudioClip currentTheme;
    AudioClip backgroundTheme;

    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        mainTheme = Resources.Load("Sound/DontFunk_INSTR") as AudioClip;

        // Later copies still load the clip but do not become the instance, do not persist and
        // start no music.
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);

            PlayTheme(mainTheme);
        }

    }

    void Start()
    {
        currentTheme = mainTheme;
        // If "sfx" was never saved, PlayerPrefs.GetFloat gives 0, and that value is written
        // straight back; startVolume keeps the theme's own volume for restoring it after a fade.
        UpdateVolumeSFX(PlayerPrefs.GetFloat("sfx"));
        startVolume = audioSource.volume;

        SceneManager.sceneLoaded += ChooseThemeAndPlay;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= ChooseThemeAndPlay;
    }

    public void SetMusicTheme(AudioClip theme)
    {
        backgroundTheme = theme;
    }

    private void ChooseThemeAndPlay(Scene active, LoadSceneMode mode)
    {
        // MainMenu and Map share the main theme, and it is restarted only when something else was
        // playing, so moving between these two scenes keeps the music going; GamePlay always
        // restarts with the clip SetMusicTheme last stored.
        if (SceneManager.GetActiveScene().name == "MainMenu" || SceneManager.GetActiveScene().name == "Map")
        {
            if (currentTheme != mainTheme)
            {
                currentTheme = mainTheme;
                PlayTheme(currentTheme);
            }
                
        }
        else if (SceneManager.GetActiveScene().name == "GamePlay")
        {
            currentTheme = backgroundTheme;
            PlayTheme(currentTheme);
        }
    }

    void PlayTheme(AudioClip theme)
    {
        // Does nothing when the GameObject has no AudioSource.
        if (audioSource == null) return;

        audioSource.clip = theme;
        audioSource.Play();
    }

    public void UpdateVolumeSFX(float valueSFX)
    {
        PlayerPrefs.SetFloat("sfx", valueSFX);
        volumeSFX = valueSFX;
    }

    public void PlaySoundShoot()
    {
        
    }

    public void PlayPopBubbleSound()
    {
        PlayAudioClip(popBubbleSound, volumeSFX);
    }

    public void PlaySoundEnemyAttack()
    {
    }

    public void PlayClaimSound()
    {
        PlayAudioClip(claimSound, volumeSFX);
    }

    public void PlaySoundClick()
    {
        PlayAudioClip(click, volumeSFX);
    }
    public void PlaySoundUnclick()
    {
        PlayAudioClip(unclick, volumeSFX);
    }
    public void PlaySoundBuy()
    {
        PlayAudioClip(buy, volumeSFX);
    }

    public void PlaySoundHit()
    {
    }

    public void PlaySoundOver()
    {
        PlayAudioClip(over, volumeSFX);
    }

    public IEnumerator PitchDownSound()
    {
        // Each step lowers pitch by 0.05 every 0.01 s of real time, so it also runs while
        // Time.timeScale is 0; from pitch 1 it ends after about 18 steps, then the clip stops and
        // pitch returns to 1 for the next theme.
        WaitForSecondsRealtime pitchDelay = new WaitForSecondsRealtime(0.01f);
        while (true)
        {
            audioSource.pitch -= 0.05f;

            if (audioSource.pitch <= 0.1f)
                break;

            yield return pitchDelay;
        }

        audioSource.Stop();
        audioSource.pitch = 1f;
    }


    public void PlaySoundWin()
    {
        PlayAudioClip(win, volumeSFX);
    }

    public void FadeOut()
    {
        fadeOut = true;
    }

    public void StopMainMusic()
    {
        audioSource.Stop();
    }  

    /// <summary>
    /// PlayOneShot mixes the effect over the current theme without replacing audioSource.clip, and
    /// vol scales only that one shot.
    /// </summary>
    private void PlayAudioClip(AudioClip audio, float vol)
    {
        audioSource.PlayOneShot(audio, vol);
    }
    
    private void Update()
    {
        // Lowers the theme volume by 0.75 per second, so from 1 it reaches 0 in about 1.3 s; the
        // volume is then set back to startVolume, which makes the theme audible again.
        if(fadeOut)
        {
            if (audioSource.volume > 0)
                audioSource.volume -= 0.75f * Time.deltaTime;
            else
            {
                fadeOut = false;
                audioSource.volume = startVolume;
            }
        }
    }
}
