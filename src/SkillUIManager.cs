/*
 * Drives one skill's shop entry. On enable it reloads saved progress and shows the skill as
 * unbought, bought or equipped, using SavedFactors for ownership and SkillsContainer for slots.
 * Its equip button passes the skill's name and icon to the scene's SlotController.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillUIManager : MonoBehaviour 
{

    [SerializeField] private SkillsContainer.SkillsID skillType;
    [SerializeField] private Button equipButton;
    [SerializeField] private RectTransform hideAfterBought;
    [SerializeField] private Image equippedText;
    [SerializeField] private Image skillIcon;

    /// <summary>
    /// The enum name is the key used in saved skills and in slots.
    /// </summary>
    public string SkillName
    {
        get {return skillType.ToString();}
    }

    public Sprite SkillSprite
    {
        get { return skillIcon.sprite; }
    }
    
    void OnEnable() 
    {
        PlayerProgress.LoadFactors();
        SetupGraphics();
    }

    private void SetupGraphics()
    {
        // A bought skill offers equipping only when it is not already equipped and a slot is free.
        if(SavedFactors.instance.skills.ContainsKey(SkillName))
            SetAsBought(!SkillsContainer.instance.IsInSlot(SkillName) && !SkillsContainer.instance.AreSlotsFull());

        // This runs after the bought check, so an equipped skill ends up showing the equipped
        // label.
        if(SkillsContainer.instance.IsInSlot(SkillName))
            SetAsEquipped(true);
    }

    public void SetCanEquip(bool canEquip)
    {
        if (canEquip && !SkillsContainer.instance.IsInSlot(SkillName) && !SkillsContainer.instance.AreSlotsFull() && SavedFactors.instance.skills.ContainsKey(SkillName))
        {
            equipButton.gameObject.SetActive(true);
        }
        else
        { 
            equipButton.gameObject.SetActive(false);
        }
    }

    public void SetAsEquipped(bool isEquipped)
    {
        hideAfterBought.gameObject.SetActive(false);
        equipButton.gameObject.SetActive(!isEquipped);
        equippedText.gameObject.SetActive(isEquipped);
    }

    public void SetAsBought(bool canEquip)
    {
        hideAfterBought.gameObject.SetActive(false);
        equipButton.gameObject.SetActive(canEquip);
        equippedText.gameObject.SetActive(false);
    }

    public void EquipSkill()
    {
        SoundManager.instance.PlaySoundClick();
        FindObjectOfType<SlotController>().TryToEquip(SkillName, skillIcon);
    }
    
}
