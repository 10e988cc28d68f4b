/*
 * Unlock flags and upgrade levels for four musicians, in one static instance loaded from the
 * musicians file on first use; fresh defaults are locked at upgrade zero.
 */
using System;

[Serializable]
public class SavedUnlockedMusicians
{
    public static SavedUnlockedMusicians instance;

    public bool guitarisIsUnlocked;
    public bool bassistIsUnlocked;
    public bool vocalistIsUnlocked;
    public bool drummerIsUnlocked;
    public int currentUpgradeGuitarist;
    public int currentUpgradeBassist;
    public int currentUpgradeVocalist;
    public int currentUpgradeDrummer;

    static SavedUnlockedMusicians()
    {
        instance = new SavedUnlockedMusicians();
        PlayerProgress.LoadMusicians();
    }
}
