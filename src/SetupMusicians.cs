/*
 * Shows which musicians are hired on the selection buttons. Each time the object is enabled, it
 * caches the buttons' Image components and swaps in the hired sprite for every musician that
 * SavedUnlockedMusicians marks as unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupMusicians : MonoBehaviour {
    [SerializeField] private Sprite bassistHired;
    [SerializeField] private Button bassistButton;

    [SerializeField] private Sprite vocalistHired;
    [SerializeField] private Button vocalistButton;

    [SerializeField] private Sprite drummerHired;
    [SerializeField] private Button drummerButton;

    private Image bassistImage;
    private Image drummerImage;
    private Image vocalistImage;

    private void OnEnable() {
        // Must run before CheckMusicianStatus, which writes to the cached images.
        GetComponents();
        CheckMusicianStatus();
    }

    /// <summary>
    /// Only switches to hired sprites. A locked musician keeps whatever sprite the button already
    /// has.
    /// </summary>
    private void CheckMusicianStatus() {
        if(SavedUnlockedMusicians.instance.bassistIsUnlocked)
            bassistImage.sprite = bassistHired;
        if(SavedUnlockedMusicians.instance.vocalistIsUnlocked)
            vocalistImage.sprite = vocalistHired;
        if(SavedUnlockedMusicians.instance.drummerIsUnlocked)
            drummerImage.sprite = drummerHired;
    }

    private void GetComponents() {
        bassistImage = bassistButton.GetComponent<Image>();
        vocalistImage = vocalistButton.GetComponent<Image>();
        drummerImage = drummerButton.GetComponent<Image>();
    }
}
