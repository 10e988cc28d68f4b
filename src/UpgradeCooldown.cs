/*
 * The wait between two purchases in the shop. The time of the last purchase is kept in
 * SavedCosts.lastUpgradeDateAndTime, so the wait also holds across a restart of the game.
 */
using System;
using UnityEngine;

public class UpgradeCooldown : MonoBehaviour
{
    [SerializeField]
    private float cooldownTime = 3f;

    /// <summary>
    /// True when the cooldown has run out since the last purchase; otherwise the manager tells the
    /// player to wait and false is returned.
    /// </summary>
    public bool UpgradeNotOnCooldown()
    {
        if ((DateTime.Now - SavedCosts.instance.lastUpgradeDateAndTime).TotalSeconds >= cooldownTime)
        {
            return true;
        }

        NotificationSystem.instance.CooldownMessage();
        return false;
    }

    public void SaveLastUpgradeTime()
    {
        SavedCosts.instance.lastUpgradeDateAndTime = DateTime.Now;
        PlayerProgress.SaveCosts();
    }

    /// <summary>
    /// Ends the cooldown at once; with save the change is also written to the save file.
    /// </summary>
    public void ResetCoolDown(bool save)
    {
        SavedCosts.instance.lastUpgradeDateAndTime = DateTime.MinValue;
        if (save)
        {
            PlayerProgress.SaveCosts();
        }
    }
}
