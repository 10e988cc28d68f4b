/*
 * Value types holding one parsed leaderboard row: a band name with either the level reached or a
 * survival time.
 */
using UnityEngine;

public struct LevelHighscore
{
    public string bandName;
    public int level;

    public LevelHighscore(string bandName, int level)
    {
        this.bandName = bandName;
        this.level = level;
    }
}

public struct SurvivalHighscore
{
    public string bandName;
    /// <summary>
    /// Seconds, converted from hundredths by HighscoreManager.
    /// </summary>
    public float time;

    public SurvivalHighscore(string bandName, float time)
    {
        this.bandName = bandName;
        this.time = time;
    }
}
