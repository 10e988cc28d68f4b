/*
 * Tracks the wheel-of-fortune claim and its reset hour. UpdateSave records a claim and Setup
 * clears it after the reset time, each reloading and then saving the file.
 */
using System;


[Serializable]
public class SavedWheelOfFortune
{
    public static SavedWheelOfFortune instance;

    public bool isClaimed;
    public int lastRewardIndex;
    public int lastDay;
    public int dueHour;
    
    static SavedWheelOfFortune()
    {
        instance = new SavedWheelOfFortune();
        PlayerProgress.LoadWheelOfFortune();
    }

    public void UpdateSave(int side)
    {
        // Edits go to the reloaded static instance, not to this object.
        PlayerProgress.LoadWheelOfFortune();
        instance.lastRewardIndex = side;
        instance.lastDay = DateTime.Now.DayOfYear;
        instance.dueHour = DateTime.Now.Hour < 12 ? 12 : 24;
        instance.isClaimed = true;
        PlayerProgress.SaveWheelOfFortune();
    }

    public void Setup()
    {
        PlayerProgress.LoadWheelOfFortune();

        if (CanReset())
        {
            instance.dueHour = DateTime.Now.Hour < 12 ? 12 : 24;
            instance.isClaimed = false;
        }
        
        PlayerProgress.SaveWheelOfFortune();
    }

    /// <summary>
    /// Hour is at most 23, so a dueHour of 24 only resets on another day; a 9:00 claim gets 12 and
    /// resets from noon.
    /// </summary>
    static bool CanReset() =>
        instance.lastDay != DateTime.Today.DayOfYear || instance.dueHour <= DateTime.Now.Hour;
}
