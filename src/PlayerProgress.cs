/*
 * Saves and restores the game's persistent data objects. Each object lives in the static instance
 * field of its own Saved* class and is stored under its own file name through SaveLoadManager.
 * Each Save method writes the current instance. Each Load method replaces the instance with what
 * LoadFromFile returns, or with a new default object when that result is null. SavePrefs saves a
 * subset chosen by bit flags, while SaveAll writes every file. Each Saved* class calls its
 * matching Load method from its static constructor, so the first use of a Saved* type triggers its
 * load.
 */
using System;
using UnityEngine;

public class PlayerProgress : MonoBehaviour
{
    /// <summary>
    /// Each name is passed to SaveLoadManager for both saving and loading, so renaming one stops
    /// saves written under the old name from being found.
    /// </summary>
    public const string ACHIEVEMENTS_FILE_NAME = "achievements";
    public const string PLAYER_FILE_NAME = "player";
    public const string GAME_PROGRESS_FILE_NAME = "game";
    public const string MUSICIANS_FILE_NAME = "musicians";
    public const string FACTORS_FILE_NAME = "factors";
    public const string COSTS_FILE_NAME = "costs";
    public const string SKILLS_FILE_NAME = "skills";
    public const string CONTRACTS_FILE_NAME = "contracts";
    public const string WHEEL_OF_FORTUNE_FILE_NAME = "wheelOfFortune";

    /// <summary>
    /// Each member is a separate bit, so values combine with |; e.g. Musicians | Costs is 1 + 16 =
    /// 17 and saves both files. There is no wheel-of-fortune flag.
    /// </summary>
    [Flags]
    public enum PrefsProviderFlags
    {
        Musicians = 1 << 0,
        PlayerProgress = 1 << 1,
        Achievements = 1 << 2,
        Factors = 1 << 3,
        Costs = 1 << 4,
        Contracts = 1 << 5,
        GameProgress = 1 << 6,
    }

    /// <summary>
    /// Tests each bit on its own, so one call saves every selected file; a value of 0 saves
    /// nothing.
    /// </summary>
    public static void SavePrefs(PrefsProviderFlags flags)
    {
        if ((flags & PrefsProviderFlags.Musicians) == PrefsProviderFlags.Musicians)
            SaveMusicians();
        if ((flags & PrefsProviderFlags.PlayerProgress) == PrefsProviderFlags.PlayerProgress)
            PlayerProgress.SavePlayerProgress();
        if ((flags & PrefsProviderFlags.Achievements) == PrefsProviderFlags.Achievements)
            PlayerProgress.SaveAchievements();
        if ((flags & PrefsProviderFlags.Factors) == PrefsProviderFlags.Factors)
            SaveFactors();
        if ((flags & PrefsProviderFlags.Costs) == PrefsProviderFlags.Costs)
            SaveCosts();
        if ((flags & PrefsProviderFlags.Contracts) == PrefsProviderFlags.Contracts)
            SaveContracts();
        if ((flags & PrefsProviderFlags.GameProgress) == PrefsProviderFlags.GameProgress)
            PlayerProgress.SaveGameProgress();
    }

    /// <summary>
    /// Reading SavedUnlockedMusicians.instance runs that type's static constructor if it has not
    /// yet run, which loads the file before it is written back.
    /// </summary>
    public static void SaveMusicians()
    {
        SaveLoadManager.SaveToFile(SavedUnlockedMusicians.instance, MUSICIANS_FILE_NAME);
    }

    /// <summary>
    /// The Load methods replace the static instance outright, so a reference kept to the previous
    /// object no longer sees later loaded data.
    /// </summary>
    public static void LoadMusicians()
    {
        SavedUnlockedMusicians.instance = SaveLoadManager.LoadFromFile<SavedUnlockedMusicians>(MUSICIANS_FILE_NAME);

        // The fallback keeps the instance non-null after any load, so callers can read its fields
        // without checking.
        if (SavedUnlockedMusicians.instance == null)
        {
            SavedUnlockedMusicians.instance = new SavedUnlockedMusicians();
        }
    }

    public static void SavePlayerProgress()
    {
        SaveLoadManager.SaveToFile(SavedPlayerVariables.instance, PLAYER_FILE_NAME);
    }

    public static void LoadPlayerProgress()
    {
        SavedPlayerVariables.instance = SaveLoadManager.LoadFromFile<SavedPlayerVariables>(PLAYER_FILE_NAME);

        if (SavedPlayerVariables.instance == null)
        {
            SavedPlayerVariables.instance = new SavedPlayerVariables();
        }
    }

    public static void SaveAchievements()
    {
        SaveLoadManager.SaveToFile(SavedAchievements.instance, ACHIEVEMENTS_FILE_NAME);
    }

    public static void LoadAchievements()
    {
        SavedAchievements.instance = SaveLoadManager.LoadFromFile<SavedAchievements>(ACHIEVEMENTS_FILE_NAME);

        if (SavedAchievements.instance == null)
        {
            SavedAchievements.instance = new SavedAchievements();
        }
    }

    public static void SaveGameProgress()
    {
        SaveLoadManager.SaveToFile(SavedGameProgress.instance, GAME_PROGRESS_FILE_NAME);
    }

    public static void LoadGameProgress()
    {
        SavedGameProgress.instance = SaveLoadManager.LoadFromFile<SavedGameProgress>(GAME_PROGRESS_FILE_NAME);

        if (SavedGameProgress.instance == null)
        {
            SavedGameProgress.instance = new SavedGameProgress();
        }
    }

    public static void SaveFactors()
    {
        SaveLoadManager.SaveToFile(SavedFactors.instance, FACTORS_FILE_NAME);
    }

    public static void LoadFactors()
    {
        SavedFactors.instance = SaveLoadManager.LoadFromFile<SavedFactors>(FACTORS_FILE_NAME);

        if (SavedFactors.instance == null)
        {
            SavedFactors.instance = new SavedFactors();
        }
    }

    public static void SaveCosts()
    {
        SaveLoadManager.SaveToFile(SavedCosts.instance, COSTS_FILE_NAME);
    }

    public static void LoadCosts()
    {
        SavedCosts.instance = SaveLoadManager.LoadFromFile<SavedCosts>(COSTS_FILE_NAME);

        if (SavedCosts.instance == null)
        {
            SavedCosts.instance = new SavedCosts();
        }
    }

    public static void SaveContracts()
    {
        SaveLoadManager.SaveToFile(SavedContracts.instance, CONTRACTS_FILE_NAME);
    }

    public static void LoadContracts()
    {
        SavedContracts.instance = SaveLoadManager.LoadFromFile<SavedContracts>(CONTRACTS_FILE_NAME);

        if (SavedContracts.instance == null)
        {
            SavedContracts.instance = new SavedContracts();
        }
    }

    public static void SaveWheelOfFortune()
    {
        SaveLoadManager.SaveToFile(SavedWheelOfFortune.instance, WHEEL_OF_FORTUNE_FILE_NAME);
    }

    public static void LoadWheelOfFortune()
    {
        SavedWheelOfFortune.instance = SaveLoadManager.LoadFromFile<SavedWheelOfFortune>(WHEEL_OF_FORTUNE_FILE_NAME);

        if (SavedWheelOfFortune.instance == null)
        {
            SavedWheelOfFortune.instance = new SavedWheelOfFortune();
        }
    }

    /// <summary>
    /// Writes all eight files, including the wheel-of-fortune data that SavePrefs cannot select.
    /// </summary>
    public static void SaveAll()
    {
        SavePlayerProgress();
        SaveAchievements();
        SaveGameProgress();
        SaveMusicians();
        SaveCosts();
        SaveFactors();
        SaveContracts();
        SaveWheelOfFortune();
    }
}
