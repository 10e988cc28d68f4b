/*
 * Shows level and survival leaderboards in UI text rows and submits the player's own scores. Start
 * puts "Loading..." in every row and begins a loop that asks the sibling HighscoreManager for
 * level scores every 60 seconds. The survival loop only starts once Refresh picks a theme, and
 * each Refresh call replaces the previous survival loop. The two On...Downloaded methods rewrite
 * the rows from whatever arrays they are handed. Submissions take the band name from PlayerPrefs
 * and the result from SavedPlayerVariables or PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HighscoreDisplay : MonoBehaviour
{
    public Text[] levelHighscoreText;
    public Text[] survivalHighscoreText;

    private HighscoreManager highscoreManager;
    /// <summary>
    /// Handle to the running survival loop, kept so Refresh can stop it before starting one for
    /// another theme.
    /// </summary>
    private Coroutine survivalRefreshing;
    // Start is called before the first frame update
    private void Start()
    {
        // Must be assigned before StartCoroutine below, because the coroutine runs up to its first
        // yield at once and calls the manager in that step.
        highscoreManager = GetComponent<HighscoreManager>();
        for (int i = 0; i < levelHighscoreText.Length; i++)
        {
            levelHighscoreText[i].text = (i + 1) + ". Loading...";
        }
        for (int i = 0; i < survivalHighscoreText.Length; i++)
        {
            survivalHighscoreText[i].text = (i + 1) + ". Loading...";
        }

        StartCoroutine(RefreshHighscores());
    }

    public void TryToAddNewHighscore()
    {
        HighscoreManager.AddNewHighscoreLevel(PlayerPrefs.GetString("BAND_NAME"), SavedPlayerVariables.instance.bandLevel);
    }

    public void TryToAddNewSurvivalHighscore(string themeName)
    {
        // Unrecognised theme names fall back to Day, so theme always has a value.
        Theme theme = Theme.Day;
        float time = 0;
        if(themeName == "Day")
        {
            theme = Theme.Day;
        }
        else if (themeName == "Circus")
        {
            theme = Theme.Circus;
        }
        else if (themeName == "City")
        {
            theme = Theme.City;
        }
        else if (themeName == "Cementery")
        {
            theme = Theme.Cementery;
        }
        // The key comes from the enum name, e.g. Circus reads "Circus_Time"; a missing key yields
        // 0.
        time = PlayerPrefs.GetFloat(theme.ToString() + "_Time");
        HighscoreManager.AddNewSurvivalHighscore(PlayerPrefs.GetString("BAND_NAME"), theme, time);
    }

    public void Refresh(string themeName)
    {
        Theme theme = Theme.Day;
        if (themeName == "Day")
        {
            theme = Theme.Day;
        }
        else if (themeName == "Circus")
        {
            theme = Theme.Circus;
        }
        else if (themeName == "City")
        {
            theme = Theme.City;
        }
        else if (themeName == "Cementery")
        {
            theme = Theme.Cementery;
        }
        // Without this, loops for earlier themes would keep downloading and overwriting the same
        // rows.
        if (survivalRefreshing != null)
        {
            StopCoroutine(survivalRefreshing);
        }
        survivalRefreshing = StartCoroutine(RefreshSurvivalHighscores(theme));
    }

    public void OnHighscoresDownloaded(LevelHighscore[] highscoreList)
    {
        for (int i = 0; i < levelHighscoreText.Length; i++)
        {
            // Rows past the list length keep only their rank, e.g. a 2-entry list on 5 rows leaves
            // rows 3 to 5 as "3. ", "4. ", "5. ".
            levelHighscoreText[i].text = (i + 1) + ". ";
            if (highscoreList.Length > i)
            {
                // Plus signs in stored names are shown as spaces.
                string bandName = highscoreList[i].bandName;
                var nameBuilder = new System.Text.StringBuilder(bandName.Length);
                foreach (char c in bandName)
                    if (c == '+') nameBuilder.Append(' ');
                    else nameBuilder.Append(c);
                bandName = nameBuilder.ToString();
                levelHighscoreText[i].text += bandName + " - " + highscoreList[i].level + " lvl";
            }
        }
    }

    public void OnHighscoresSurvivalDownloaded(SurvivalHighscore[] highscoreList)
    {
        for (int i = 0; i < survivalHighscoreText.Length; i++)
        {
            survivalHighscoreText[i].text = (i + 1) + ". ";
            if (highscoreList.Length > i)
            {
                string bandName = highscoreList[i].bandName;
                var nameBuilder = new System.Text.StringBuilder(bandName.Length);
                foreach (char c in bandName)
                    if (c == '+') nameBuilder.Append(' ');
                    else nameBuilder.Append(c);
                bandName = nameBuilder.ToString();
                survivalHighscoreText[i].text += bandName + " - " + highscoreList[i].time + " s";
            }
        }
    }

    IEnumerator RefreshHighscores()
    {
        while (true)
        {
            highscoreManager.DownloadLevelHighscores();
            // The first download happens immediately, then one every 60 seconds for as long as the
            // coroutine runs.
            yield return new WaitForSeconds(60);
        }
    }

    IEnumerator RefreshSurvivalHighscores(Theme currentTheme)
    {
        while (true)
        {
            highscoreManager.DownloadSurvivalHighscores(currentTheme);
            yield return new WaitForSeconds(60);
        }
    }
}
