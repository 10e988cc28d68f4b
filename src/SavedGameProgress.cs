/*
 * Saved level unlocks, per-level stars, volume, notification and rating flags, and animation bit
 * arrays, loaded from the game file on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class SavedGameProgress
{
    /// <summary>
    /// Nothing here allocates the BitArrays, so a fresh instance has them null.
    /// </summary>
    public const int ThemeAnimationBitArrayLength = 8;
    public const int PadlockAnimationBitArrayLength = 3;

    public static SavedGameProgress instance;
    public int maxUnlockedLevel;
    public float sfx;
    public bool isTourFinishedNotificationShown;
    public bool isGameRated;
    public bool rateGamePanelWasShown;
    public BitArray themeAnimationPlayerArray;
    public BitArray padlockAnimationPlayerArray;
    public bool lastLevelNotificationShown;

    static SavedGameProgress()
    {
        instance = new SavedGameProgress();
        PlayerProgress.LoadGameProgress();
    }

    public List<int> starsUnlockedOnLevels = new List<int>();
}
