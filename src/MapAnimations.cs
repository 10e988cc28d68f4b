/*
 * Starts one falling animation on the world map, chosen by how far the player has progressed, and
 * exposes a public starter for each area's animation. Start reads the saved highest unlocked level
 * once and fires a single trigger on the Animator of the matching area's object.
 */
using UnityEngine;

public class MapAnimations : MonoBehaviour
{
    #region CONSTANTS

    /// <summary>
    /// Each string must equal a trigger parameter on the Animator of the matching serialized
    /// object, or SetTrigger has no effect.
    /// </summary>
    const string HOMETOWN_FALLING_ANIM = "fallingHometown";
    const string CITY_FALLING_ANIM = "fallingCity";
    const string CEMETERY_FALLING_ANIM = "fallingCemetery";
    const string CIRCUS_FALLING_ANIM = "fallingCircus";

    #endregion

    #region INSPECTOR SERIALIZED FIELDS

    [SerializeField] GameObject fallingHometown;
    [SerializeField] GameObject fallingCemetery;
    [SerializeField] GameObject fallingCity;
    [SerializeField] GameObject fallingCircus;

    #endregion

    /// <summary>
    /// The ranges run in order: levels below 15 pick Hometown, 15–28 Circus, 29–43 City, and 44 or
    /// more Cemetery. For example, maxUnlockedLevel 30 fails the first two tests and lands on City.
    /// </summary>
    void Start()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel < 15)
        {
            StartFallingHometown();
        }
        else if (SavedGameProgress.instance.maxUnlockedLevel < 29)
        {
            StartFallingCircus();
        }
        else if (SavedGameProgress.instance.maxUnlockedLevel < 44)
        {
            StartFallingCity();
        }
        else
        {
            StartFallingCemetery();
        }
    }

    #region PUBLIC METHODS

    public void StartFallingHometown()
    {
        fallingHometown.GetComponent<Animator>().SetTrigger(HOMETOWN_FALLING_ANIM);
    }

    public void StartFallingCemetery()
    {
        fallingCemetery.GetComponent<Animator>().SetTrigger(CEMETERY_FALLING_ANIM);
    }

    public void StartFallingCity()
    {
        fallingCity.GetComponent<Animator>().SetTrigger(CITY_FALLING_ANIM);
    }

    public void StartFallingCircus()
    {
        fallingCircus.GetComponent<Animator>().SetTrigger(CIRCUS_FALLING_ANIM);
    }

    #endregion
}
