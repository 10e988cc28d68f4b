/*
 * Holds the stage's health, armor and look. Start reads both values from SavedFactors, turns on
 * the barriers when armor is high enough and dresses the stage for the current theme. Each hit
 * through TakeHitFromAnEnemy lowers health and updates the UI slider. It then maps the remaining
 * health to one of four destruction bands, swaps the stage sprite and one element sprite for that
 * band, and calls GameOver at zero. The theme comes from the Unlock level checks in normal play
 * and from Data.instance.theme in survival mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Stage : MonoBehaviour, IDamageable
{
    /// <summary>
    /// The int values 0 to 3 index the per-theme destruction sprite lists, so each stage
    /// destruction list needs four entries and each elements list needs entries up to index 3.
    /// </summary>
    private enum StageDestructionLevels { SLIGHTLY_DAMAGED, MEDIUM_DAMAGED, HEAVILY_DAMAGED, COMPLETELY_DESTROYED }

    #region Variables

    /// <summary>
    /// Public setters let other code change health or armor directly; the stage only reacts to
    /// health inside TakeHitFromAnEnemy.
    /// </summary>
    public float HealthActual { get; set; }
    public float CurrentStageArmor { get; set; }
    public float StageArmorAtStart { get; set; }
    public float StageHealthAtStart { get; private set; }

    [SerializeField] private GameObject barriers;
    [SerializeField] private GameObject CircusCrowdAnimations;

    /// <summary>
    /// Hometown sprites also serve as the Day theme in survival mode. spriteDestroyedLamps holds
    /// the two sprites used by both the hometown and the cemetery stages.
    /// </summary>
    [SerializeField] private List<Sprite> spriteHometownStageDestructionLevels;
    [SerializeField] private List<Sprite> spriteHometownStageElementsDestruction;
    [SerializeField] private List<Sprite> spriteDestroyedLamps;
    [SerializeField] private GameObject firstLampOnStage;
    [SerializeField] private GameObject secondLampOnStage;
    [SerializeField] private GameObject thirdLampOnStage;
    [SerializeField] private GameObject lampsHolderFirst;
    [SerializeField] private GameObject lampsHolderSecond;

    [SerializeField] private List<Sprite> spriteCemeteryStageDestructionLevels;
    [SerializeField] private List<Sprite> spriteCemeteryStageElementsDestruction;
    [SerializeField] private Sprite CemeteryStage;
    [SerializeField] private Sprite cemeteryRightSpeaker;
    [SerializeField] private Sprite cemeteryLeftSpeaker;
    [SerializeField] private Sprite cemeteryStageBack;

    [SerializeField] private List<Sprite> spriteCircusStageDestructionLevels;
    [SerializeField] private List<Sprite> spriteCircusStageElementsDestruction;
    [SerializeField] private List<Sprite> spritesCircusDestroyedLamps;
    [SerializeField] private Sprite circusStage;
    [SerializeField] private Sprite circusRightSpeaker;
    [SerializeField] private Sprite circusLeftSpeaker;
    [SerializeField] private Sprite circusStageBack;
    [SerializeField] private List<Sprite> spriteCircusLamps;

    [SerializeField] private GameObject treesOnGameplay;

    [SerializeField] private List<Sprite> spriteCityStageDestructionLevels;
    [SerializeField] private List<Sprite> spriteCityStageElementsDestruction;
    [SerializeField] private List<Sprite> spritesCityLamps;
    [SerializeField] private List<Sprite> spritesCityDestroyedLamps;
    [SerializeField] private Sprite cityStage;
    [SerializeField] private Sprite cityRightSpeaker;
    [SerializeField] private Sprite cityLeftSpeaker;
    [SerializeField] private Sprite cityStageBack;

    /// <summary>
    /// Child names looked up with transform.Find. Find returns null for a missing name, so a
    /// renamed child causes a NullReferenceException at .gameObject.
    /// </summary>
    private const string STAGE_BACK = "StageBack";
    private const string RIGHT_SPEAKER = "SpeakerRight";
    private const string LEFT_SPEAKER = "SpeakerLeft";

    private const string FIRST_LAMP = "FirstLamp";
    private const string THIRD_LAMP = "ThirdLamp";
    private const string SECOND_LAMP = "SecondLamp";
    private const string STAGE_LIGHTS = "StageLights";

    private GameManager referenceGameManager;
    private GameUIManager uiManager;

    private SpriteRenderer spriteRenderer;

    #endregion

    #region Methods

    private void Start()
    {
        // References come first because StageChooser writes to spriteRenderer.
        this.GetReferences();
        this.SetupHealth();
        this.SetupArmor();

        StageChooser(Unlock.numberLevelStatic);
    }

    private void GetReferences()
    {
        this.referenceGameManager = GameSetting.referenceGameManager;
        this.uiManager = GameSetting.referenceUIManager;

        this.spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void SetupHealth()
    {
        StageHealthAtStart = SavedFactors.instance.sceneHealth;
        HealthActual = StageHealthAtStart;
    }

    private void SetupArmor()
    {
        StageArmorAtStart = SavedFactors.instance.barriersArmor;

        // Barriers are only ever switched on here: armor 5 activates them, while armor 4.9 leaves
        // them as the scene placed them.
        if (StageArmorAtStart >= 5)
        {
            this.barriers.SetActive(true);
        }

        CurrentStageArmor = StageArmorAtStart;
    }

    /// <summary>
    /// Picks the theme's destruction list and shows entry stageDestructionLevel on the main stage
    /// sprite; in survival mode an undefined theme value throws instead of falling back to
    /// hometown.
    /// </summary>
    private void UpdateStageSprite(int stageDestructionLevel)
    {
        if (!Data.instance.SurvivalLevel)
        {
            if (Unlock.IsCircusLevel())
            {
                this.spriteRenderer.sprite = this.spriteCircusStageDestructionLevels[stageDestructionLevel];
            }
            else if (Unlock.IsNightLevel())
            {
                this.spriteRenderer.sprite = this.spriteCityStageDestructionLevels[stageDestructionLevel];
            }
            else if (Unlock.IsCemeteryLevel())
            {
                this.spriteRenderer.sprite = this.spriteCemeteryStageDestructionLevels[stageDestructionLevel];
            }
            else
            {
                this.spriteRenderer.sprite = this.spriteHometownStageDestructionLevels[stageDestructionLevel];
            }
        }
        else
        {
            switch (Data.instance.theme)
            {
                case Theme.Day:
                    this.spriteRenderer.sprite = this.spriteHometownStageDestructionLevels[stageDestructionLevel];
                    break;
                case Theme.Circus:
                    this.spriteRenderer.sprite = this.spriteCircusStageDestructionLevels[stageDestructionLevel];
                    break;
                case Theme.City:
                    this.spriteRenderer.sprite = this.spriteCityStageDestructionLevels[stageDestructionLevel];
                    break;
                case Theme.Cementery:
                    this.spriteRenderer.sprite = this.spriteCemeteryStageDestructionLevels[stageDestructionLevel];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    private void UpdateStageElementsSprites(string stageElementName, int stageElementDestructionLevel)
    {
        // Finds the named child directly under the stage and swaps its sprite from the theme's
        // element list, using the same theme choice as UpdateStageSprite.
        var stageElement = this.transform.Find(stageElementName).gameObject;
        var stageElementSpriteRenderer = stageElement.GetComponent<SpriteRenderer>();

        if (!Data.instance.SurvivalLevel)
        {
            if (Unlock.IsCircusLevel())
            {
                stageElementSpriteRenderer.sprite = this.spriteCircusStageElementsDestruction[stageElementDestructionLevel];
            }
            else if (Unlock.IsNightLevel())
            {
                
                stageElementSpriteRenderer.sprite = this.spriteCityStageElementsDestruction[stageElementDestructionLevel];
            }
            else if (Unlock.IsCemeteryLevel())
            {
                stageElementSpriteRenderer.sprite = this.spriteCemeteryStageElementsDestruction[stageElementDestructionLevel];
            }
            else
            {
                stageElementSpriteRenderer.sprite = this.spriteHometownStageElementsDestruction[stageElementDestructionLevel];
            }
        }
        else
        {
            switch (Data.instance.theme)
            { 
                case Theme.Day:
                    stageElementSpriteRenderer.sprite = this.spriteHometownStageElementsDestruction[stageElementDestructionLevel];
                    break;
                case Theme.Circus:
                    stageElementSpriteRenderer.sprite = this.spriteCircusStageElementsDestruction[stageElementDestructionLevel];
                    break;
                case Theme.City:
                    stageElementSpriteRenderer.sprite = this.spriteCityStageElementsDestruction[stageElementDestructionLevel];
                    break;
                case Theme.Cementery:
                    stageElementSpriteRenderer.sprite = this.spriteCemeteryStageElementsDestruction[stageElementDestructionLevel];
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    /// <summary>
    /// Runs after every hit: the main sprite changes to the current band first, then that band's
    /// own element is updated.
    /// </summary>
    private void CheckCurrentStageHealth()
    {
        StageDestructionLevels stageDestructionLevel = CheckStageDestructionLevel();

        UpdateStageSprite((int)stageDestructionLevel);

        CheckElementSpriteDestruction(stageDestructionLevel);
    }

    /// <summary>
    /// Bands are tested from most to least severe, so the first match wins. With StageHealthAtStart
    /// 90, health of 0 or less is COMPLETELY_DESTROYED, under 45 is HEAVILY_DAMAGED and under 60 is
    /// MEDIUM_DAMAGED. Anything else, such as 75, is SLIGHTLY_DAMAGED.
    /// </summary>
    private StageDestructionLevels CheckStageDestructionLevel()
    {
        if (this.HealthActual <= 0)
        {
            return StageDestructionLevels.COMPLETELY_DESTROYED;
        }

        if (this.HealthActual < StageHealthAtStart * 1f / 2f)
        {
            return StageDestructionLevels.HEAVILY_DAMAGED;
        }

        if (this.HealthActual < StageHealthAtStart * 2f / 3f)
        {
            return StageDestructionLevels.MEDIUM_DAMAGED;
        }

        if (this.HealthActual < StageArmorAtStart * 4f / 5f)
        {
            return StageDestructionLevels.SLIGHTLY_DAMAGED;
        }

        return StageDestructionLevels.SLIGHTLY_DAMAGED;
    }

    /// <summary>
    /// Each band updates just one element: the stage back when destroyed, the right speaker when
    /// heavily damaged, the left speaker when medium damaged, and two lamps when slightly damaged.
    /// A hit that jumps straight past a band leaves that band's element as it was.
    /// </summary>
    private void CheckElementSpriteDestruction(StageDestructionLevels stageDestructionLevel)
    {
        switch (stageDestructionLevel)
        {
            case StageDestructionLevels.COMPLETELY_DESTROYED:
                UpdateStageElementsSprites(STAGE_BACK, (int)stageDestructionLevel);
                // GameOver is called after the stage back shows its destroyed sprite.
                referenceGameManager.GameOver();
                break;
            case StageDestructionLevels.HEAVILY_DAMAGED:
                UpdateStageElementsSprites(RIGHT_SPEAKER, (int)stageDestructionLevel);
                break;
            case StageDestructionLevels.MEDIUM_DAMAGED:
                UpdateStageElementsSprites(LEFT_SPEAKER, (int)stageDestructionLevel);
                break;
            case StageDestructionLevels.SLIGHTLY_DAMAGED:
                // Lamp sprites are chosen by the Unlock level checks alone, also in survival mode.
                // Every hit that leaves health at two thirds or more lands here, so even the first
                // light hit shows broken lamps.
                if (Unlock.IsCircusLevel())
                {
                    UpdateLightsDestruction(this.spritesCircusDestroyedLamps[0], this.spritesCircusDestroyedLamps[1]);
                }
                else if (Unlock.IsNightLevel())
                {
                    UpdateLightsDestruction(this.spritesCityDestroyedLamps[0], this.spritesCityDestroyedLamps[1]);
                }
                else if (Unlock.IsCemeteryLevel())
                {
                    UpdateLightsDestruction(this.spriteDestroyedLamps[0], this.spriteDestroyedLamps[1]);
                }
                else
                {
                    UpdateLightsDestruction(this.spriteDestroyedLamps[0], this.spriteDestroyedLamps[1]);
                }
                break;
        }

    }
    #endregion

    #region Interface Implementation
    
    /// <summary>
    /// Health is not clamped, so it can drop below zero and the slider receives that raw value; the
    /// UI is updated before the destruction check that may end the game.
    /// </summary>
    public void TakeHitFromAnEnemy(float enemyDamage)
    {
        this.HealthActual -= enemyDamage;

        this.uiManager.UpdateHealthSlider(this.HealthActual, this.StageHealthAtStart);

        this.CheckCurrentStageHealth();
    }
    #endregion

    #region Methods
    /// <summary>
    /// Hometown and Day have no branch here, so those stages keep the sprites already set in the
    /// scene.
    /// </summary>
    public void StageChooser(int currentLevel)
    {
        if(!Data.instance.SurvivalLevel)
        {
            if (Unlock.IsCircusLevel())
            {
                this.ChangeSpritesToCircus();
            }
            else if (Unlock.IsNightLevel())
            {
                this.ChangeSpritesToCity();
            }
            else if (Unlock.IsCemeteryLevel())
            {
                this.ChangeSpritesToCemetery();
            }
        }
        else
        {
            if (Data.instance.theme == Theme.Circus)
            {
                this.ChangeSpritesToCircus();
            }
            else if (Data.instance.theme == Theme.City)
            {
                this.ChangeSpritesToCity();
            }
            else if (Data.instance.theme == Theme.Cementery)
            {
                this.ChangeSpritesToCemetery();
            }
        }
       
    }

    /// <summary>
    /// Cemetery swaps the stage, back and speakers but leaves the lamps and the LED children on the
    /// stage back as they are.
    /// </summary>
    private void ChangeSpritesToCemetery()
    {
        this.spriteRenderer.sprite = CemeteryStage;

        var stageBack = this.transform.Find(STAGE_BACK).gameObject;
        stageBack.GetComponent<SpriteRenderer>().sprite = this.cemeteryStageBack;

        this.ChangeSpeakersToCemetery();
    }

    /// <summary>
    /// Circus also hides the gameplay trees and shows the crowd animations. The lamp list is read
    /// in the order first, second and third lamp, then first and second holder, so it needs five
    /// entries.
    /// </summary>
    private void ChangeSpritesToCircus()
    {
        this.spriteRenderer.sprite = this.circusStage;

        var stageBack = this.transform.Find(STAGE_BACK).gameObject;
        stageBack.GetComponent<SpriteRenderer>().sprite = this.circusStageBack;

        this.treesOnGameplay.SetActive(false);

        this.ChangeSpeakersToCircus();

        this.ChangeLightsOnStage(this.spriteCircusLamps[0], this.spriteCircusLamps[1], this.spriteCircusLamps[2], this.spriteCircusLamps[3], this.spriteCircusLamps[4]);
        this.CircusCrowdAnimations.SetActive(true);
    }

    /// <summary>
    /// City uses the same five-entry lamp order as circus but leaves the trees and crowd untouched.
    /// </summary>
    private void ChangeSpritesToCity()
    {
        this.spriteRenderer.sprite = this.cityStage;

        var stageBack = this.transform.Find(STAGE_BACK).gameObject;
        stageBack.GetComponent<SpriteRenderer>().sprite = this.cityStageBack;

        this.ChangeSpeakersToCity();
        this.ChangeLightsOnStage(this.spritesCityLamps[0], this.spritesCityLamps[1], this.spritesCityLamps[2], this.spritesCityLamps[3], this.spritesCityLamps[4]);
    }

    private void ChangeSpeakersToCity()
    {
        var rightSpeaker = this.transform.Find(RIGHT_SPEAKER).gameObject;
        rightSpeaker.GetComponent<SpriteRenderer>().sprite = this.cityRightSpeaker;

        var leftSpeaker = this.transform.Find(LEFT_SPEAKER).gameObject;
        leftSpeaker.GetComponent<SpriteRenderer>().sprite = this.cityLeftSpeaker;

        this.DeactiveLEDS();
    }

    private void ChangeSpeakersToCemetery()
    {
        var rightSpeaker = this.transform.Find(RIGHT_SPEAKER).gameObject;
        rightSpeaker.GetComponent<SpriteRenderer>().sprite = this.cemeteryRightSpeaker;

        var leftSpeaker = this.transform.Find(LEFT_SPEAKER).gameObject;
        leftSpeaker.GetComponent<SpriteRenderer>().sprite = this.cemeteryLeftSpeaker;
    }

    private void ChangeSpeakersToCircus()
    {
        var rightSpeaker = this.transform.Find(RIGHT_SPEAKER).gameObject;
        rightSpeaker.GetComponent<SpriteRenderer>().sprite = this.circusRightSpeaker;

        var leftSpeaker = this.transform.Find(LEFT_SPEAKER).gameObject;
        leftSpeaker.GetComponent<SpriteRenderer>().sprite = this.circusLeftSpeaker;

        this.DeactiveLEDS();
    }

    /// <summary>
    /// Assigns the five sprites, in argument order, to the serialized lamp and holder objects.
    /// </summary>
    private void ChangeLightsOnStage(Sprite firstLamp, Sprite secondLamp, Sprite thirdLamp, Sprite holderFirst, Sprite holderSecond)
    {
        this.firstLampOnStage.GetComponent<SpriteRenderer>().sprite = firstLamp;
        this.secondLampOnStage.GetComponent<SpriteRenderer>().sprite = secondLamp;
        this.thirdLampOnStage.GetComponent<SpriteRenderer>().sprite = thirdLamp;

        this.lampsHolderFirst.GetComponent<SpriteRenderer>().sprite = holderFirst;
        this.lampsHolderSecond.GetComponent<SpriteRenderer>().sprite = holderSecond;
    }

    /// <summary>
    /// Looks the lamps up by name under StageLights rather than through the serialized lamp fields.
    /// The third lamp gets the first sprite, the second lamp gets the second, and the first lamp
    /// keeps its sprite.
    /// </summary>
    private void UpdateLightsDestruction(Sprite firstDestroyedLamp, Sprite secondDestroyedLamp)
    {
        var stageLights = this.transform.Find(STAGE_LIGHTS).gameObject;

        var thirdLamp = stageLights.transform.Find(THIRD_LAMP).gameObject;
        thirdLamp.GetComponent<SpriteRenderer>().sprite = firstDestroyedLamp;

        var secondLamp = stageLights.transform.Find(SECOND_LAMP).gameObject;
        secondLamp.GetComponent<SpriteRenderer>().sprite = secondDestroyedLamp;
    }

    /// <summary>
    /// Turns off the stage back's Animator and deactivates every direct child of the stage back,
    /// which hides the LEDs for circus and city.
    /// </summary>
    private void DeactiveLEDS()
    {
        var stageBack = this.transform.Find(STAGE_BACK).gameObject;

        stageBack.GetComponent<Animator>().enabled = false;

        foreach (Transform child in stageBack.transform)
        {
            child.gameObject.SetActive(false);
        }
    }
    #endregion
}
