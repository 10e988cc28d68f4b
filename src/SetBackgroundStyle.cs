/*
 * Dresses the level background on Start with halos, a sprite, trees, grass and a circus backdrop.
 * Every step chooses the same way. Ordinary levels use Unlock's cemetery, night and circus checks,
 * while survival levels, flagged by Data.instance.SurvivalLevel, read Data.instance.theme instead.
 * The steps touch separate objects, so their order in Start does not matter, and each only adds or
 * enables objects.
 */
using UnityEngine;

public class SetBackgroundStyle : MonoBehaviour
{
    [Header("AddHalos")]
    [SerializeField]
    private GameObject halosPrefab;
    [Header("Backround")]
    [SerializeField]
    private Sprite backgroundDay;
    [SerializeField]
    private Sprite backgroundNight;
    [SerializeField]
    private Sprite backgroundCementary;
    [SerializeField]
    private Sprite backgroundCircus;
    [Header("AddTrees")]
    [SerializeField]
    private GameObject DayTrees;
    [SerializeField]
    private GameObject NightTrees;
    [Header("AddGrass")]
    [SerializeField]
    private GameObject[] grass;
    [SerializeField]
    private GameObject circusBackground;

    void Start()
    {
        AddHalos();
        AddBackground();
        AddTrees();
        AddGrass();
        AddCircusBackground();
    }

    void AddHalos()
    {
        bool isSurvivalLevel = Data.instance.SurvivalLevel;

        if (!isSurvivalLevel)
        {
            bool isCemeteryLevel = Unlock.IsCemeteryLevel();
            if (isCemeteryLevel)
            {
                // Instantiated as a child placed relative to this object.
                Instantiate(halosPrefab, transform);
            }
        }
        else if (Data.instance.theme == Theme.Cementery)
        {
            Instantiate(halosPrefab, transform);
        }
    }

    void AddBackground()
    {
        bool isCemeteryLevel = Unlock.IsCemeteryLevel();
        bool isNightLevel = Unlock.IsNightLevel();
        bool isCircusLevel = Unlock.IsCircusLevel();
        bool isSurvivalLevel = Data.instance.SurvivalLevel;

        // The checks run in priority order, so a level that is both night and circus gets the
        // night sprite.
        if (!isSurvivalLevel)
        {
            if (isCemeteryLevel)
            {
                GetComponent<SpriteRenderer>().sprite = backgroundCementary;
            }
            else if (isNightLevel)
            {
                GetComponent<SpriteRenderer>().sprite = backgroundNight;
            }
            else if (isCircusLevel)
            {
                GetComponent<SpriteRenderer>().sprite = backgroundCircus;
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = backgroundDay;
            }
        }
        else
        {
            // A theme outside these four leaves the sprite the scene already had.
            if(Data.instance.theme == Theme.Other)
            {
                GetComponent<SpriteRenderer>().sprite = backgroundDay;
            }
            else if(Data.instance.theme == Theme.Circus)
            {
                GetComponent<SpriteRenderer>().sprite = backgroundCircus;
            }
            else if (Data.instance.theme == Theme.City)
            {
                GetComponent<SpriteRenderer>().sprite = backgroundNight;
            }
            else if (Data.instance.theme == Theme.Cementery)
            {
                GetComponent<SpriteRenderer>().sprite = backgroundCementary;
            }
        }
    }

    void AddTrees()
    {
        bool isCemeteryLevel = Unlock.IsCemeteryLevel();
        bool isNightLevel = Unlock.IsNightLevel();
        bool isSurvivalLevel = Data.instance.SurvivalLevel;

        // Ordinary levels get night trees at night and otherwise day trees unless cemetery, so
        // circus levels get day trees. In survival mode only the City and Other themes get trees,
        // so a Circus theme gets none.
        if (!isSurvivalLevel)
        {
            if (isNightLevel)
            {
                NightTrees.SetActive(true);
            }
            else if (!isCemeteryLevel)
            {
                DayTrees.SetActive(true);
            }
        }
        else
        {
            if (Data.instance.theme == Theme.City)
            {
                NightTrees.SetActive(true);
            }
            else if (Data.instance.theme == Theme.Other)
            {
                DayTrees.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Grass appears only for cemetery levels or the Cementery survival theme, with one copy of
    /// each prefab in grass.
    /// </summary>
    void AddGrass()
    {
        bool isCemeteryLevel = Unlock.IsCemeteryLevel();
        bool isSurvivalLevel = Data.instance.SurvivalLevel;

        if (!isSurvivalLevel)
        {
            if(isCemeteryLevel)
            {
                for (int i = 0; i < grass.Length; i++)
                {
                    // Passing true keeps each grass prefab's own world position instead of
                    // treating it as local to this object.
                    Instantiate(grass[i], transform, true);
                }
            }
        }
        else
        {
            if (Data.instance.theme == Theme.Cementery)
            {
                for (int i = 0; i < grass.Length; i++)
                {
                    Instantiate(grass[i], transform, true);
                }
            }
        }
    }

    void AddCircusBackground()
    {
        bool isCircusLevel = Unlock.IsCircusLevel();
        bool isSurvivalLevel = Data.instance.SurvivalLevel;

        if (!isSurvivalLevel)
        {
            // The backdrop is only switched on here, never off.
            if (isCircusLevel)
            {
                circusBackground.SetActive(true);
            }
        }
        else
        {
            if (Data.instance.theme == Theme.Circus)
            {
                circusBackground.SetActive(true);
            }
        }
    }
}
