/*
 * Uploads and downloads online leaderboards over HTTP with Unity's WWW: one board for level mode
 * and one for each survival theme. Each board is reached with a private code for writes and a
 * public code for reads. Upload coroutines request "/add/name/score" and, on success, start a
 * download of the same board. The download fetches "/pipe/" text, parses it into struct arrays and
 * passes them to the HighscoreDisplay on this object. The static add methods go through the
 * instance set in Awake, and survival times travel as whole hundredths of a second.
 */
using System;
using System.Collections;
using UnityEngine;

public class HighscoreManager : MonoBehaviour
{
	#region Constants
	
    /// <summary>
    /// Private codes appear in add requests, public codes in read requests.
    /// </summary>
    const string levelPrivateCode = "YOUR_LEVEL_PRIVATE_CODE";
    const string levelPublicCode = "YOUR_LEVEL_PUBLIC_CODE";

    const string hometownPrivateCode = "YOUR_HOMETOWN_PRIVATE_CODE";
    const string hometownPublicCode = "YOUR_HOMETOWN_PUBLIC_CODE";
    
    const string circusPrivateCode = "YOUR_CIRCUS_PRIVATE_CODE";
	const string circusPublicCode = "YOUR_CIRCUS_PUBLIC_CODE";

    const string cityPrivateCode = "YOUR_CITY_PRIVATE_CODE";
	const string cityPublicCode = "YOUR_CITY_PUBLIC_CODE";

    const string cemeteryPrivateCode = "YOUR_CEMETERY_PRIVATE_CODE";
	const string cemeteryPublicCode = "YOUR_CEMETERY_PUBLIC_CODE";

	#endregion

	#region Fields 

	/// <summary>
	/// Base address placed before the board code; as a serialized field, an inspector value takes
	/// its place.
	/// </summary>
	[SerializeField] private string webURL = "http://dreamlo.com/lb/";
    /// <summary>
    /// Replaced with a new array on each successful download.
    /// </summary>
    public LevelHighscore[] levelHighscores;
    public SurvivalHighscore[] survivalHighscores;
	private HighscoreDisplay display;
	/// <summary>
	/// Set in Awake, so the last manager to wake is used, and the static methods throw
	/// NullReferenceException if none has woken.
	/// </summary>
	private static HighscoreManager instance;
	
	#endregion

	#region Escene callbacks

	void Awake()
	{
		instance = this;
		display = GetComponent<HighscoreDisplay>();
	}
	
	#endregion

	#region Methods

	#region LevelMode

	public static void AddNewHighscoreLevel(string bandName, int level)
    {
        // Runs on the manager, so the upload continues after the caller is gone.
        instance.StartCoroutine(instance.UploadNewHighscoreLevel(bandName, level));
    }

    public void DownloadLevelHighscores()
    {
        StartCoroutine(DownloadHighscoresFromDatabase());
    }

    #endregion

    #region Survival

    public static void AddNewSurvivalHighscore(string bandName, Theme theme, float time)
    {
        instance.StartCoroutine(instance.UploadNewSurvivalHighscore(bandName, theme, time));
	}

    public void DownloadSurvivalHighscores(Theme theme)
    {
        // A theme not listed below leaves the code empty.
        string publicCode = string.Empty;

        switch (theme)
        {
            case Theme.Day:
                publicCode = hometownPublicCode;
                break;
            case Theme.Circus:
			publicCode = circusPublicCode;
                break;
            case Theme.City:
			publicCode = cityPublicCode;
                break;
            case Theme.Cementery:
			publicCode = cemeteryPublicCode;
                break;
        }

        StartCoroutine(DownloadHighscoresSurvivalFromDatabase(publicCode));
    }

    private IEnumerator UploadNewSurvivalHighscore(string bandName, Theme theme, float time)
    {
        string privateCode = string.Empty;
        string publicCode = string.Empty;

        // For example, 83.456 seconds becomes 8346.
        int timeInteger = Mathf.RoundToInt(time * 100.0f);
        switch (theme)
        {
            case Theme.Day:
                privateCode = hometownPrivateCode;
                publicCode = hometownPublicCode;
                break;
            case Theme.Circus:
                privateCode = circusPrivateCode;
                publicCode = circusPublicCode;
                break;
            case Theme.City:
                privateCode = cityPrivateCode;
                publicCode = cityPublicCode;
                break;
            case Theme.Cementery:
                privateCode = cemeteryPrivateCode;
                publicCode = cemeteryPublicCode;
                break;
        }

        // The band name is escaped so that slashes or spaces cannot break the URL path.
        WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(bandName) + "/" + timeInteger);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // Refreshes the same theme's board after a successful add.
            StartCoroutine(DownloadHighscoresSurvivalFromDatabase(publicCode));
        }
        else
        {
            Debug.Log("Error while uploading new highscore: " + www.error);
        }
    }

    private IEnumerator DownloadHighscoresSurvivalFromDatabase(string publicCode)
    {
        WWW www = new WWW(webURL + publicCode + "/pipe/");
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            FormatSurvivalHighscores(www.text);
            display.OnHighscoresSurvivalDownloaded(survivalHighscores);
        }
        else
        {
            Debug.Log("Error while downloading highscores: " + www.error);
        }
        // Disposed on both success and error.
        www.Dispose();
    }

    #endregion

    #region MAINMETHODS

    private IEnumerator UploadNewHighscoreLevel(string bandName, int level)
    {
        // The level number itself is the score.
        WWW www = new WWW(webURL + levelPrivateCode + "/add/" + WWW.EscapeURL(bandName) + "/" + level);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            DownloadLevelHighscores();
        }
        else
        {
            Debug.Log("Error while uploading new highscore: " + www.error);
        }
    }

    private IEnumerator DownloadHighscoresFromDatabase()
    {
        WWW www = new WWW(webURL + levelPublicCode + "/pipe/");
  
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            FormatHighscores(www.text);
            display.OnHighscoresDownloaded(levelHighscores);
        }
        else
        {
            Debug.Log("Error while downloading highscores: " + www.error);
        }    
        www.Dispose();
    }

    private void FormatSurvivalHighscores(string textStream)
    {
        // RemoveEmptyEntries drops the blank line after a trailing newline; an empty response
        // gives a zero-length array.
        var entries = textStream.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        survivalHighscores = new SurvivalHighscore[entries.Length];

        for (int i = 0; i < entries.Length; i++)
        {
            var entryinfo = entries[i].Split(new char[] { '|' });
            string bandName = entryinfo[0];
            // Lines are read as name|score with extra fields ignored, e.g. "Band|8346" gives 83.46
            // seconds. A non-integer score throws FormatException, and a line without '|' throws
            // IndexOutOfRangeException.
            float time = int.Parse(entryinfo[1]);

            survivalHighscores[i] = new SurvivalHighscore(bandName, time / 100.0f);
        }
    }

    private void FormatHighscores(string textStream)
    {
        var entries = textStream.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        levelHighscores = new LevelHighscore[entries.Length];

        for (int i = 0; i < entries.Length; i++)
        {
            var entryinfo = entries[i].Split(new char[] { '|' });
            string bandName = entryinfo[0];
            // For example, "Band|12" gives level 12.
            int level = int.Parse(entryinfo[1]);

            levelHighscores[i] = new LevelHighscore(bandName, level);
        }
    }

    #endregion

	#endregion
}
