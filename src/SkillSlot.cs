/*
 * One visible equip slot: equipping shows the skill's sprite and locks the background button,
 * while unequipping hides the slot, tells SlotController to clear its slotIndex and unlocks the
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillSlot : MonoBehaviour
{
    [SerializeField] private int slotIndex;
    [SerializeField] private Button backgroundButton;

    public void EquipSkill(Sprite skillSprite)
    {
        GetComponent<Image>().sprite = skillSprite;
        gameObject.SetActive(true);
        backgroundButton.interactable = false;
    }

    public void UnequipSkill()
    {
        SoundManager.instance.PlaySoundUnclick();
        gameObject.SetActive(false);
        FindObjectOfType<SlotController>().UnequipSkill(slotIndex);
        backgroundButton.interactable = true;
    }
}
