/*
 * Keeps the three equipped skill names in memory as a singleton that is created and loaded from
 * SavedFactors on first use. Slot writes go to both this array and SavedFactors, while lookups
 * read only the in-memory copy.
 */
using UnityEngine;

[System.Serializable()]
public class SkillsContainer : ScriptableObject
{
    public enum SkillsID
    {
        NACHOS = 1,
        AUTOGRAPHER = 2,
        THUNDER_CLOUD = 3,
        DRUM_THROW = 4,
        CROWD_DIVER = 5,
        PENTAGRAM = 6,
        THE_GATES = 7,
        YAMATO = 8,
        SONIC_WAVE = 9
    }

    public const int SKILL_SLOTS_NUMBER = 3;

    /// <summary>
    /// A slot whose value equals this counts as free.
    /// </summary>
    private string SLOT_EMPTY = string.Empty;

    private static SkillsContainer internalInstance;

    private string[] slots = new string[SKILL_SLOTS_NUMBER];

    public static SkillsContainer instance
    {
        get
        {
            if (internalInstance == null)
            {
                internalInstance = ScriptableObject.CreateInstance<SkillsContainer>().Load();
            }

            return internalInstance;
        }
    }

    public SkillsContainer Load()
    {
        PlayerProgress.LoadFactors();

        // Needs SavedFactors.instance.slots to hold at least SKILL_SLOTS_NUMBER entries.
        for (int i = 0; i < SKILL_SLOTS_NUMBER; ++i)
        {
            slots[i] = SavedFactors.instance.slots[i];
        }

        return this;
    }

    public string this[int i]
    {
        get
        {
            return slots[i];
        }
    }

    /// <summary>
    /// Returns the lowest free index, or -1 when all three slots are taken.
    /// </summary>
    public int FindEmptySlot()
    {
        for (int i = 0; i < SKILL_SLOTS_NUMBER; ++i)
        {
            if (slots[i] == SLOT_EMPTY)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Fills a free slot and returns true. An occupied slot is left unchanged, logged as an error,
    /// and returns false. An index outside 0..2 throws.
    /// </summary>
    public bool SetSlot(int slotIndex, string skillName)
    {
        if (slots[slotIndex] == SLOT_EMPTY)
        {
            // The chained assignment writes the same name to the saved data and to the in-memory
            // array.
            SavedFactors.instance.slots[slotIndex] = slots[slotIndex] = skillName;

            return true;
        }
        else
        {
            Debug.LogError("SkillContainer::SetSlot: slot already occupied! (" + slotIndex + ", " + skillName + ")");
        }

        return false;
    }

    public int FindByName(string skillName)
    {
        for (int i = 0; i < SKILL_SLOTS_NUMBER; ++i)
        {
            if (slots[i] == skillName)
            {
                return i;
            }
        }
        
        return -1;
    }

    public bool AreSlotsFull()
    {
        for (int i = 0; i < SKILL_SLOTS_NUMBER; ++i)
        {
            if (slots[i] == SLOT_EMPTY)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Frees the slot in both copies, whatever it held.
    /// </summary>
    public void ClearSlot(int slotIndex)
    {
        SavedFactors.instance.slots[slotIndex] = slots[slotIndex] = SLOT_EMPTY;
    }

    public bool IsInSlot(string skillName)
    {
        return FindByName(skillName) == -1 ? false : true;
    }
}
