/*
 * Enables or disables the map's next and previous buttons for the view index reported by
 * LevelScrollViewManager. Awake also caches the highest unlocked level from that manager, which
 * must already be in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelScrollButtonManager : MonoBehaviour
{   
    [SerializeField]
    private Button buttonNext, buttonPrevious;

    [SerializeField]
    private int lastLevel;

    public int LastLevel {get {return lastLevel;} set {lastLevel = value;} }

    LevelScrollViewManager levelScrollViewManager;
    private void Awake()
    {
        // Writes 1 under "key0" every time this component wakes.
        PlayerPrefs.SetInt("key0", 1);
        levelScrollViewManager = FindObjectOfType<LevelScrollViewManager>();
        lastLevel = levelScrollViewManager.GetLastLevelNo();
    }

    public void UpdateButtons(int currentViewIndex)
    {
        // Index 0 is the first view and 3 the last, so each end disables the button that would
        // move past it; any other value leaves both buttons as they were.
        switch (currentViewIndex)
        {
            case 0:
                {
                    buttonPrevious.interactable = false;
                    buttonNext.interactable = true;
                    break;
                }
            case 1:
                {
                    buttonPrevious.interactable = true;
                    buttonNext.interactable = true;
                    break;
                }
            case 2:
                {
                    buttonPrevious.interactable = true;
                    buttonNext.interactable = true;
                    break;
                }
            case 3:
                {
                    buttonPrevious.interactable = true;
                    buttonNext.interactable = false;
                    break;
                }
        }
    }

}
