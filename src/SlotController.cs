/*
 * Keeps the three equip slots on screen in step with the slot names stored in SkillsContainer. On
 * Awake it redraws every stored skill into its slot by matching names against the SkillUIManager
 * list. TryToEquip and UnequipSkill change the container, update the matching skill's equipped
 * state, refresh whether more skills may be equipped and save the factors.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotController : MonoBehaviour
{
    [SerializeField] private SkillSlot[] skillSlots;
    [SerializeField] private List<SkillUIManager> skills;
    private SkillsContainer skillsContainer;
    
    private void Awake()
    {
        skillsContainer = SkillsContainer.instance;
        ShowCurrentlyEquippedSkillsImages();
    }

    public void ShowCurrentlyEquippedSkillsImages()
    {
        // Slots are scanned from 0 to 2; an empty name, or a name with no matching SkillUIManager,
        // leaves that slot untouched.
        for (int i = 0; i < 3; i++)
        {
            string skillName = skillsContainer[i];
            if (skillName == string.Empty)
                continue;

            for (int j = 0; j < skills.Count; j++)
            {
                if (!skills[j].SkillName.Equals(skillName))
                    continue;
                
                EquipSkill(skillSlots[i], skills[j]);
                break;
            }
        }
        DeactivateSlotsIfFull();
    }

    private void EquipSkill(SkillSlot skillSlot, SkillUIManager skill)
    {
        skill.SetAsEquipped(true);
        skillSlot.EquipSkill(skill.SkillSprite);
    }

    /// <summary>
    /// Fills whatever slot FindEmptySlot returns, so it relies on a free slot existing;
    /// DeactivateSlotsIfFull turns equipping off on every skill once all slots are taken.
    /// </summary>
    public void TryToEquip(string skillName, Image skillIcon)
    {
        int emptySlot = skillsContainer.FindEmptySlot();
        skillsContainer.SetSlot(emptySlot, skillName);

        skillSlots[emptySlot].EquipSkill(skillIcon.sprite);
        FindSkillAndSetAsEquipped(skillName, true);
        DeactivateSlotsIfFull();

        PlayerProgress.SaveFactors();
    }
    public void UnequipSkill(int slotIndex)
    {
        string skillName = skillsContainer[slotIndex];
        skillsContainer.ClearSlot(slotIndex);

        FindSkillAndSetAsEquipped(skillName, false);

        DeactivateSlotsIfFull();
        // Redrawing after clearing re-marks the skills still stored in the other slots as
        // equipped.
        ShowCurrentlyEquippedSkillsImages();

        PlayerProgress.SaveFactors();
    }

    private void FindSkillAndSetAsEquipped(string skillName, bool isEquipped)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            if (skills[i].SkillName.Equals(skillName))
            {
                skills[i].SetAsEquipped(isEquipped);
                break;
            }
        }
    }

    private void DeactivateSlotsIfFull()
    {
        bool slotsAreFull = skillsContainer.AreSlotsFull();
        for (int i = 0; i < skills.Count; i++)
        {
            skills[i].SetCanEquip(!slotsAreFull);
        }
    }

}
