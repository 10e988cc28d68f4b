/*
 * Saved upgrade factors, skills keyed by name and equipped slots, in one static instance loaded
 * from the factors file on first use.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class SavedFactors
{
    public static SavedFactors instance;
    public Dictionary<string, bool> skills = new Dictionary<string, bool>();
    /// <summary>
    /// Entries are null until assigned.
    /// </summary>
    public string[] slots = new string[SkillsContainer.SKILL_SLOTS_NUMBER];

    public int attackDamage;
    public float criticalChance;
    public float recoilPower;
    public float doubleShotChance;
    public float barriersArmor;
    public float sceneHealth;

    static SavedFactors()
    {
        instance = new SavedFactors();
        PlayerProgress.LoadFactors();
    }
    
}
