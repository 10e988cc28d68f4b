/*
 * Runs a step-by-step guide on the level-select screen, driven by
 * SavedGameProgress.instance.maxUnlockedLevel. Start picks the step for the saved level (0 to 6)
 * and turns on the blocking panel. It lifts the one element the player should press above that
 * panel by giving the element's Canvas overrideSorting and a sortingOrder, shows the element's
 * moving arrow, and disables the GraphicRaycaster of elements that must not take clicks. The
 * public methods are called as the player presses each highlighted element, and each passes the
 * highlight to the next element in the chain, often ending at ActivateStartGameButton. Most of
 * them do nothing once maxUnlockedLevel passes 6, and above 6 Start removes the guide Canvases
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GuideScreenManager : MonoBehaviour
{
    /// <summary>
    /// blockingPanel is turned on for every guide step and turned off once the level passes 6. The
    /// exit button, manager and text cloud are raised for the whole guide by Start.
    /// </summary>
    [SerializeField]
    private GameObject blockingPanel, exitButton, manager, managerTextCloud;
    /// <summary>
    /// Start disables this animator while the guide runs (level 6 or below) and leaves it alone
    /// afterwards.
    /// </summary>
    [SerializeField]
    private Animator jumpingButtonsAnimator;

    //arrows
    [Header("Arrows")]
    [SerializeField]
    private GameObject tutorialMovingArrow;
    /// <summary>
    /// Each arrow is shown beside the element to press at that step. Arrows have their own Canvas,
    /// so their sortingOrder can be set just above the element they point to.
    /// </summary>
    [SerializeField]
    private GameObject dayPanelMovingArrow, startGameMovingArrow, skillPanelMovingArrow, thunderCloudBuyButtonMovingArrow, thunderCloudOkMovingArrow,
        levelThreeMovingArrow, musiciansMovingArrow, bassistButtonMovingArrow, bassistHireMovingArrow, levelSixMovingArrow, guitaristUpgradeMovingArrow,
        attackDamageMovingArrow;

    //Skills Guide
    [Header("SkillGuide")]
    [SerializeField]
    private GameObject levelOne;
    /// <summary>
    /// Its raycaster is disabled in every Start case, so the button only takes clicks once
    /// StartSkillGuide turns it on.
    /// </summary>
    [SerializeField]
    private GameObject skillPanelButton;
    [SerializeField]
    private GameObject thunderCloudPanel, thunderCloudBuyButton, thunderCloudOkButton, thunderCloudEquipButton;
    /// <summary>
    /// Made non-interactable between the buy press and the OK press, so the dialog can only be
    /// closed through OK.
    /// </summary>
    [SerializeField]
    private Button thunderCloudCancelButton;

    //First Guide
    [Header("FirstGuide")]
    [SerializeField]
    private GameObject levelTutorial;
    [SerializeField]
    private GameObject dayPanel, dayPanelButton;
    [SerializeField]
    public GameObject startGameButton;
    //Second Guide
    [Header("SecondGuide")]
    [SerializeField]
    private GameObject levelThree;
    [SerializeField]
    public GameObject musiciansButton;
    [SerializeField]
    private GameObject bassistButton;
    [SerializeField]
    private GameObject bassistBuyPanel, bassistBuyButton;
    /// <summary>
    /// In the shown code this is set interactable only from the post-guide branch of
    /// ActivateBassistBuyPanelObjects.
    /// </summary>
    [SerializeField]
    private Button bassistBackButton;

    //Third Guide
    [Header("ThirdGuide")]
    [SerializeField]
    private GameObject levelSix;
    [SerializeField]
    private GameObject guitaristUpgradesButton;
    [SerializeField]
    private GameObject attackDamagePanel;

   
    //still in guide,other objects that need to be locked until guide is done
    [Header("SecureObjects")]
    [SerializeField]
    private GameObject levelTwo;
    [SerializeField]
    private GameObject levelFour, levelFive;
    /// <summary>
    /// Start shows these arrows for their level's step, and levelOneDisactive, levelTwoDisactive,
    /// LevelFourDisactive and LevelFiveDisactive hide them again.
    /// </summary>
    [SerializeField]
    private GameObject levelOneMovingArrow, levelTwoMovingArrow, levelFourMovingArrow, levelFiveMovingArrow;

    //start guide----------------------------------------------------------------------------------------------------------------------
    private void Start()
    {
        // At most one case runs, for levels 0 to 6. Higher values match no case and reach the
        // teardown below. From case 1 on, earlier highlights are reset first with
        // DisableFirstStepObjects (and from case 4 on with DisableSecondStepObjects), so only the
        // current step's element stays raised.
        switch (SavedGameProgress.instance.maxUnlockedLevel)
        {
            case 0:
                {
                    blockingPanel.SetActive(true);
                    
                    // The tutorial level (order 1), its arrow (2) and the day panel (3) are
                    // stacked in rising order. The start arrow gets 7, so it draws over all of
                    // them.
                    levelTutorial.GetComponent<Canvas>().sortingOrder = 1;
                    tutorialMovingArrow.SetActive(true);
                    tutorialMovingArrow.GetComponent<Canvas>().sortingOrder = 2;
                    dayPanel.GetComponent<Canvas>().sortingOrder = 3;
                    dayPanelMovingArrow.SetActive(true);

                    //disable other objects
                    musiciansButton.GetComponent<GraphicRaycaster>().enabled = false;
                    guitaristUpgradesButton.GetComponent<GraphicRaycaster>().enabled = false;
                    skillPanelButton.GetComponent<GraphicRaycaster>().enabled = false;


                    startGameMovingArrow.SetActive(true);
                    startGameMovingArrow.GetComponent<Canvas>().sortingOrder = 7;
                    break;
                }
            case 1:
                {
                    DisableFirstStepObjects();
                    blockingPanel.SetActive(true);

                    // On a nested Canvas, sortingOrder only takes effect while overrideSorting is
                    // true. Level one is lifted to order 1 and made clickable.
                    levelOne.GetComponent<Canvas>().overrideSorting = true;
                    levelOne.GetComponent<Canvas>().sortingOrder = 1;
                    levelOne.GetComponent<GraphicRaycaster>().enabled = true;
                    levelOneMovingArrow.SetActive(true);
                    levelOneMovingArrow.GetComponent<Canvas>().sortingOrder = 1;
                    startGameButton.GetComponent<Canvas>().overrideSorting = false;
                    break;
                }
            case 2:
                {
                    DisableFirstStepObjects();
                    blockingPanel.SetActive(true);
                    // Same pattern as case 1, applied to level two.
                    levelTwo.GetComponent<Canvas>().overrideSorting = true;
                    levelTwo.GetComponent<Canvas>().sortingOrder = 1;
                    levelTwo.GetComponent<GraphicRaycaster>().enabled = true;
                    levelTwoMovingArrow.SetActive(true);
                    levelTwoMovingArrow.GetComponent<Canvas>().sortingOrder = 1;
                    break;
                }
            case 3:
                {
                    DisableFirstStepObjects();
                    blockingPanel.SetActive(true);
                    levelThree.GetComponent<Canvas>().overrideSorting = true;
                    levelThree.GetComponent<Canvas>().sortingOrder = 1;
                    levelThree.GetComponent<GraphicRaycaster>().enabled = true;
                    levelThreeMovingArrow.SetActive(true);
                    levelThreeMovingArrow.GetComponent<Canvas>().sortingOrder = 1;
                    // The musicians button at order 2 sits above level three at 1, and both are
                    // highlighted at once.
                    musiciansButton.GetComponent<Canvas>().sortingOrder = 2;
                    musiciansMovingArrow.SetActive(true);
                    guitaristUpgradesButton.GetComponent<GraphicRaycaster>().enabled = false;
                    break;
                }
            case 4:
                {
                    DisableFirstStepObjects();
                    DisableSecondStepObjects();

                    blockingPanel.SetActive(true);
                    // Levels four and five repeat the single-level pattern. The guitarist upgrades
                    // button stays locked.
                    levelFour.GetComponent<Canvas>().overrideSorting = true;
                    levelFour.GetComponent<Canvas>().sortingOrder = 1;
                    levelFour.GetComponent<GraphicRaycaster>().enabled = true;
                    levelFourMovingArrow.SetActive(true);
                    levelFourMovingArrow.GetComponent<Canvas>().sortingOrder = 1;
                    guitaristUpgradesButton.GetComponent<GraphicRaycaster>().enabled = false;



                    break;
                }
            case 5:
                {
                    DisableFirstStepObjects();
                    DisableSecondStepObjects();

                    blockingPanel.SetActive(true);
                    levelFive.GetComponent<Canvas>().overrideSorting = true;
                    levelFive.GetComponent<Canvas>().sortingOrder = 1;
                    levelFive.GetComponent<GraphicRaycaster>().enabled = true;
                    levelFiveMovingArrow.SetActive(true);
                    levelFiveMovingArrow.GetComponent<Canvas>().sortingOrder = 1;
                    guitaristUpgradesButton.GetComponent<GraphicRaycaster>().enabled = false;
                    break;
                }
            case 6:
                {
                    DisableFirstStepObjects();
                    DisableSecondStepObjects();

                    blockingPanel.SetActive(true);
                    // Level four and five raycasters are shut, so that among the raised elements
                    // only level six takes clicks.
                    levelFour.GetComponent<GraphicRaycaster>().enabled = false;
                    levelFive.GetComponent<GraphicRaycaster>().enabled = false;
                    levelSix.GetComponent<Canvas>().overrideSorting = true;
                    levelSix.GetComponent<Canvas>().sortingOrder = 1;
                    levelSix.GetComponent<GraphicRaycaster>().enabled = true;
                    levelSixMovingArrow.SetActive(true);
                    levelSixMovingArrow.GetComponent<Canvas>().sortingOrder = 1;

                    break;
                }
        }
        // Above 6 the guide is over: the panel is hidden and the per-element Canvases are removed
        // over several frames. At 6 or below, the exit button, manager and text cloud are lifted.
        // The cloud gets order 9, so it draws over every guide element, whose orders here reach 8.
        if (SavedGameProgress.instance.maxUnlockedLevel>6)
        {
            //level is more than six so disable all
            blockingPanel.SetActive(false);
            StartCoroutine(FinishTutorialObjects());
        }
        else
        {
            exitButton.GetComponent<Canvas>().overrideSorting = true;
            manager.GetComponent<Canvas>().overrideSorting = true;
            managerTextCloud.GetComponent<Canvas>().overrideSorting = true;
            managerTextCloud.GetComponent<Canvas>().sortingOrder = 9;
            jumpingButtonsAnimator.enabled = false;
        }
        
    }


    //at end of guide -----------------------------------------------------------------------------------------------------
    IEnumerator FinishTutorialObjects()
    {
        // Each listed object has its Canvas and raycaster removed. Without its own Canvas, an
        // element renders as part of its parent Canvas like ordinary UI, so the guide's sort
        // orders stop applying.
        GameObject[] objectsToRemoveWhom = new GameObject[]{exitButton,manager,dayPanelButton,dayPanel,skillPanelButton,skillPanelButton,thunderCloudBuyButton, thunderCloudEquipButton, thunderCloudOkButton,
        thunderCloudPanel, musiciansButton, bassistBuyPanel, bassistButton, attackDamagePanel,guitaristUpgradesButton, startGameButton, levelTutorial, levelOne, levelTwo, levelThree, levelFour, levelFive, levelSix};
        for (int i=0;i<objectsToRemoveWhom.Length;i++)
        {
            // GraphicRaycaster requires a Canvas on the same object, so it is destroyed before the
            // Canvas.
            Destroy(objectsToRemoveWhom[i].GetComponent<GraphicRaycaster>());
            Destroy(objectsToRemoveWhom[i].GetComponent<Canvas>());
            // One entry is handled per frame, so the 23 entries take about 23 frames. The arrows
            // below are hidden only after the loop ends.
            yield return new WaitForEndOfFrame();
        }
        attackDamageMovingArrow.SetActive(false);
        bassistButtonMovingArrow.SetActive(false);
        dayPanelMovingArrow.SetActive(false);
        guitaristUpgradeMovingArrow.SetActive(false);
        levelSixMovingArrow.SetActive(false);
        levelThreeMovingArrow.SetActive(false);
        musiciansMovingArrow.SetActive(false);
        startGameMovingArrow.SetActive(false);
        tutorialMovingArrow.SetActive(false);
        skillPanelMovingArrow.SetActive(false);
        thunderCloudBuyButtonMovingArrow.SetActive(false);
        thunderCloudOkMovingArrow.SetActive(false);
    }

    //step 1 ----------------------------------------------------------------------------------------------------
    private void DisableFirstStepObjects()
    {
        // Lowers and locks everything from the tutorial and levels one and two, including the
        // start button and skill panel button. Callers then raise only what their step needs, as
        // case 1 does with level one right after.
        dayPanelMovingArrow.SetActive(false);
        startGameMovingArrow.SetActive(false);
        startGameButton.GetComponent<Canvas>().overrideSorting = false;
        startGameButton.GetComponent<GraphicRaycaster>().enabled = false;
        levelTutorial.GetComponent<Canvas>().overrideSorting = false;
        levelTutorial.GetComponent<GraphicRaycaster>().enabled = false;
        levelOne.GetComponent<Canvas>().overrideSorting = false;
        levelOne.GetComponent<GraphicRaycaster>().enabled = false;
        levelTwo.GetComponent<Canvas>().overrideSorting = false;
        levelTwo.GetComponent<GraphicRaycaster>().enabled = false;
        tutorialMovingArrow.SetActive(false);

        skillPanelButton.GetComponent<GraphicRaycaster>().enabled = false;

    }

    //step 2 -----------------------------------------------------------------------------------------------------
    private void DisableSecondStepObjects()
    {
        // Undoes the level-three, musicians and bassist highlights. Start calls it for levels 4 to
        // 6. The bassist buy panel only loses overrideSorting here.
        levelThree.GetComponent<Canvas>().overrideSorting = false;
        levelThree.GetComponent<GraphicRaycaster>().enabled = false;
        levelThreeMovingArrow.SetActive(false);
        musiciansButton.GetComponent<Canvas>().overrideSorting = false;
        musiciansButton.GetComponent<GraphicRaycaster>().enabled = false;
        musiciansMovingArrow.SetActive(false);
        bassistButton.GetComponent<Canvas>().overrideSorting = false;
        bassistButton.GetComponent<GraphicRaycaster>().enabled = false;
        bassistButtonMovingArrow.SetActive(false);
        bassistBuyPanel.GetComponent<Canvas>().overrideSorting = false;
        startGameMovingArrow.SetActive(false);
    }

    //general methods of guide
    public void ActivateStartGameButton()
    {
        //Start game guide if not is done
        if (SavedGameProgress.instance.maxUnlockedLevel<=6)
        {
            // Shared ending for several steps (levels two, four and five, and both skip checks).
            // It raises the start button, lets it take clicks and shows its arrow. It sets no
            // sortingOrder, so the button keeps whatever order it last had.
            startGameButton.GetComponent<Canvas>().overrideSorting = true;
            startGameButton.GetComponent<GraphicRaycaster>().enabled = true;
            startGameMovingArrow.SetActive(true);
        }
      
    }

    /// <summary>
    /// Unlike the other handlers, this deactivates the whole start button GameObject instead of
    /// lowering it. It also lowers the manager and the thunder cloud panel.
    /// </summary>
    public void DisActiveStartGameButton()
    {
        //Start game guide if not is done
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            startGameButton.SetActive(false);
            startGameMovingArrow.SetActive(false);
            manager.GetComponent<Canvas>().overrideSorting = false;
            thunderCloudPanel.GetComponent<Canvas>().overrideSorting = false;
        }
      

    }

    #region skillGuide
    /// <summary>
    /// Called when level one is done. The exit button is raised and made clickable. The branch
    /// depends on whether the saved skills dictionary has the THUNDER_CLOUD id as a key: without it
    /// the skill shop steps begin, and with it the start button opens at once and the purchase
    /// steps are skipped.
    /// </summary>
    public void levelOneDisactive()
    {//if level 1 end then disactive her and start skillGuide
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            levelOne.GetComponent<Canvas>().overrideSorting = false;
            levelOne.GetComponent<GraphicRaycaster>().enabled = false;
            levelOneMovingArrow.SetActive(false);
            musiciansButton.GetComponent<GraphicRaycaster>().enabled = false;
            guitaristUpgradesButton.GetComponent<GraphicRaycaster>().enabled = false;
            exitButton.GetComponent<Canvas>().overrideSorting = true;
            exitButton.GetComponent<GraphicRaycaster>().enabled = true;
            if (!SavedFactors.instance.skills.ContainsKey(SkillsContainer.SkillsID.THUNDER_CLOUD.ToString()))
            {
                //if player not having skill yet
                StartSkillGuide();
            }
            else
            {
                //if player has skill then start  level one
                startGameButton.GetComponent<Canvas>().overrideSorting = true;
                startGameButton.GetComponent<GraphicRaycaster>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Has no level check of its own and relies on the check in levelOneDisactive. Order 2 places
    /// the button above level one's 1.
    /// </summary>
    public void StartSkillGuide()
    {
        skillPanelButton.GetComponent<Canvas>().overrideSorting = true;
        skillPanelButton.GetComponent<Canvas>().sortingOrder = 2;
        skillPanelButton.GetComponent<GraphicRaycaster>().enabled = true;
        skillPanelMovingArrow.SetActive(true);
    }

    /// <summary>
    /// First of four skill shop steps: this one, then ThunderCloudBuyButtonPressed,
    /// ThunderCloudOkButtonPresssed and ThunderCloudEquipButtonPressed. Each lowers the previous
    /// target and raises the next one with a higher order: panel 3, buy 4, OK 5, panel 6, equip 7,
    /// arrow 8.
    /// </summary>
    public void SkillPanelPressed()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            //if skill pressed then shop panel enable buy button and disable skill button
            skillPanelButton.GetComponent<GraphicRaycaster>().enabled = false;
            skillPanelButton.GetComponent<Canvas>().overrideSorting = false;
            skillPanelMovingArrow.SetActive(false);
            thunderCloudPanel.GetComponent<Canvas>().overrideSorting = true;
            thunderCloudPanel.GetComponent<Canvas>().sortingOrder = 3;
            thunderCloudBuyButton.GetComponent<Canvas>().overrideSorting = true;
            thunderCloudBuyButton.GetComponent<Canvas>().sortingOrder = 4;
            thunderCloudBuyButton.GetComponent<GraphicRaycaster>().enabled = true;
            thunderCloudBuyButtonMovingArrow.SetActive(true);
        }

    }
    //if buy pressed then enable buyOk or cancel
    public void ThunderCloudBuyButtonPressed()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            thunderCloudPanel.GetComponent<Canvas>().overrideSorting = false;
            thunderCloudBuyButton.GetComponent<GraphicRaycaster>().enabled = false;
            thunderCloudBuyButton.GetComponent<Canvas>().overrideSorting = false;
            thunderCloudBuyButtonMovingArrow.SetActive(false);
            // Cancel stays blocked until ThunderCloudOkButtonPresssed makes it interactable again.
            thunderCloudCancelButton.interactable = false;
            thunderCloudOkButton.GetComponent<Canvas>().overrideSorting = true;
            thunderCloudOkButton.GetComponent<Canvas>().sortingOrder = 5;
            thunderCloudOkButton.GetComponent<GraphicRaycaster>().enabled = true;
            thunderCloudOkMovingArrow.SetActive(true);

        }

    }
    //if buy ok pressed then can activate again and can activate equip
    public void ThunderCloudOkButtonPresssed()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            thunderCloudOkButton.GetComponent<Canvas>().overrideSorting = false;
            thunderCloudOkButton.GetComponent<GraphicRaycaster>().enabled = false;
            thunderCloudOkMovingArrow.SetActive(false);
            thunderCloudCancelButton.interactable = true;
            managerTextCloud.GetComponent<Canvas>().overrideSorting = true;
            managerTextCloud.GetComponent<Canvas>().sortingOrder = 9;
            // The buy button stays unclickable at this step. Its arrow is shown again at order 8,
            // above the panel (6) and the equip button (7).
            thunderCloudBuyButton.GetComponent<GraphicRaycaster>().enabled = false;
            thunderCloudBuyButtonMovingArrow.GetComponent<Canvas>().sortingOrder = 8;
            thunderCloudBuyButtonMovingArrow.SetActive(true);
            thunderCloudPanel.GetComponent<Canvas>().overrideSorting = true;
            thunderCloudPanel.GetComponent<Canvas>().sortingOrder = 6;
            thunderCloudEquipButton.GetComponent<Canvas>().overrideSorting = true;
            thunderCloudEquipButton.GetComponent<Canvas>().sortingOrder = 7;
            thunderCloudEquipButton.GetComponent<GraphicRaycaster>().enabled = true;
        }
    }

    //if equip pressed then can enable start button and disable equip button 
    public void ThunderCloudEquipButtonPressed()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            // Equipping ends the skill steps by opening the start button. The equip button's
            // raycaster is left enabled.
            thunderCloudBuyButtonMovingArrow.SetActive(false);
            thunderCloudEquipButton.GetComponent<Canvas>().overrideSorting = false;
            startGameButton.GetComponent<Canvas>().overrideSorting = true;
            startGameButton.GetComponent<GraphicRaycaster>().enabled = true;
        }
    }
    #endregion
    //if level 2-4-5 pressed disactive
    #region level2,4,5
    public void levelTwoDisactive()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            // Besides lowering level two, this also lowers and locks the musicians and guitarist
            // upgrades buttons before passing control to the start button.
            levelTwo.GetComponent<Canvas>().overrideSorting = false;
            levelTwo.GetComponent<GraphicRaycaster>().enabled = false;
            levelTwoMovingArrow.SetActive(false);
            musiciansButton.GetComponent<Canvas>().overrideSorting = false;
            guitaristUpgradesButton.GetComponent<Canvas>().overrideSorting = false;
            musiciansButton.GetComponent<GraphicRaycaster>().enabled = false;
            guitaristUpgradesButton.GetComponent<GraphicRaycaster>().enabled = false;
            ActivateStartGameButton();
        }
    }
    public void LevelFourDisactive()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            // Levels four and five have no extra step: they are lowered and the start button is
            // opened.
            levelFour.GetComponent<Canvas>().overrideSorting = false;
            levelFour.GetComponent<GraphicRaycaster>().enabled = false;
            levelFourMovingArrow.SetActive(false);
            ActivateStartGameButton();
        }
    }
    public void LevelFiveDisactive()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            levelFive.GetComponent<Canvas>().overrideSorting = false;
            levelFive.GetComponent<GraphicRaycaster>().enabled = false;
            levelFiveMovingArrow.SetActive(false);
            ActivateStartGameButton();
        } 
    }
    #endregion
    //moving back a lvl arrow
    #region back to levels
    public void DisActiveFirstObjectsFromGuide()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            // These three only lower a level and hide its arrow. The second one also locks the
            // start button and sets overrideSorting on the musicians button.
            levelTutorial.GetComponent<Canvas>().overrideSorting = false;
            levelTutorial.GetComponent<GraphicRaycaster>().enabled = false;
            tutorialMovingArrow.SetActive(false);
        }
    }
    public void DisActiveSecondObjectsFromGuide()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            levelThree.GetComponent<Canvas>().overrideSorting = false;
            levelThree.GetComponent<GraphicRaycaster>().enabled = false;
            levelThreeMovingArrow.SetActive(false);
            startGameButton.GetComponent<Canvas>().overrideSorting = false;
            startGameButton.GetComponent<GraphicRaycaster>().enabled = false;
            musiciansButton.GetComponent<Canvas>().overrideSorting = true;
        }
    }
    public void DisActivateThirdObjectsFromGuide()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            levelSix.GetComponent<Canvas>().overrideSorting = false;
            levelSix.GetComponent<GraphicRaycaster>().enabled = false;
            levelSixMovingArrow.SetActive(false);
        }
    }
    #endregion
    //to hire bassist
    #region Second Guide
    public void ActivateBassistPanelGuideObjects()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            // Moves the highlight from the musicians button to the bassist button at order 3.
            bassistButtonMovingArrow.SetActive(true);
            musiciansMovingArrow.SetActive(false);
            bassistButton.GetComponent<Canvas>().overrideSorting = true;
            bassistButton.GetComponent<Canvas>().sortingOrder = 3;
        }      
    }

    public void ActivateBassistBuyPanelObjects()
    {//if bassist buy panel shows then hide bassist arrow and move hireArrow up 
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            // During the guide, the buy panel (4) and hire arrow (5) are stacked above the bassist
            // button (3). After the guide, the hire arrow is hidden and the back button becomes
            // interactable.
            bassistBuyPanel.GetComponent<Canvas>().overrideSorting = true;
            bassistBuyPanel.GetComponent<Canvas>().sortingOrder = 4;
            bassistHireMovingArrow.GetComponent<Canvas>().sortingOrder = 5;
            bassistButtonMovingArrow.SetActive(false);
        }
        else
        {
            //wont use if hire first
            bassistHireMovingArrow.SetActive(false);
            bassistBackButton.interactable = true;
        }
    }

    public void ActivateBassistBackButton()
    {
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {//if bassist back pressed then active start 
            // The start button and its arrow share order 3. The bassist and musicians buttons are
            // lowered and locked, which closes the hiring steps.
            startGameButton.GetComponent<Canvas>().overrideSorting = true;
            startGameButton.GetComponent<Canvas>().sortingOrder = 3;
            startGameButton.GetComponent<GraphicRaycaster>().enabled = true;
            startGameMovingArrow.SetActive(true);
            startGameMovingArrow.GetComponent<Canvas>().sortingOrder = 3;
            bassistButton.GetComponent<Canvas>().overrideSorting = false;
            bassistButton.GetComponent<GraphicRaycaster>().enabled = false;
            musiciansButton.GetComponent<Canvas>().overrideSorting = false;
            musiciansButton.GetComponent<GraphicRaycaster>().enabled = false;
        }
    }
    #endregion
    //to upgrade attack damage

    #region third guide
    public void ActivateGuitaristUpgradeButton()
    {//activate guitarist upgrade button and its arrow
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            // Upgrade steps: this one raises the guitarist upgrades button to 3.
            // ActivateAttackPanel then raises the attack damage panel (4) with its arrow (5), and
            // EnableStartGameAfterUpgrade lowers both and opens the start button.
            guitaristUpgradeMovingArrow.SetActive(true);
            guitaristUpgradesButton.GetComponent<Canvas>().overrideSorting = true;
            guitaristUpgradesButton.GetComponent<Canvas>().sortingOrder = 3;
            startGameButton.GetComponent<Canvas>().overrideSorting = false;
        }
    }
    public void ActivateAttackPanel()
    {//acritvate attack damage panel and attack arrow
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            attackDamageMovingArrow.SetActive(true);
            attackDamageMovingArrow.GetComponent<Canvas>().sortingOrder = 5;
            attackDamagePanel.GetComponent<Canvas>().overrideSorting = true;
            attackDamagePanel.GetComponent<Canvas>().sortingOrder = 4;
            guitaristUpgradeMovingArrow.SetActive(false);
        }
    }
    public void EnableStartGameAfterUpgrade()
    {//if player upgrade attack arrow disactive and panel too also enable start and its arrow
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6)
        {
            attackDamagePanel.GetComponent<Canvas>().overrideSorting = false;
            attackDamageMovingArrow.SetActive(false);
            startGameButton.GetComponent<Canvas>().overrideSorting = true;
            startGameButton.GetComponent<GraphicRaycaster>().enabled = true;
            startGameMovingArrow.SetActive(true);
            guitaristUpgradesButton.GetComponent<Canvas>().overrideSorting = false;
            guitaristUpgradesButton.GetComponent<GraphicRaycaster>().enabled = false;
        }
    }
    #endregion
    //check guide if lvl 3 clicked or isnt finished lvl 6
    #region check if guide is done 
    public void LevelThreeIfGuideIsDone()
    {
        // Skip check for level three. If the bassist is already unlocked, the musicians step is
        // dropped and the start button opens directly. If not, nothing changes.
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6 && SavedUnlockedMusicians.instance.bassistIsUnlocked)
        {
            musiciansButton.GetComponent<Canvas>().overrideSorting = false;
            musiciansButton.GetComponent<GraphicRaycaster>().enabled = false;
            musiciansMovingArrow.SetActive(false);
            ActivateStartGameButton();
        }
    }
    public void LevelSixIfGuideIsDone()
    {
        // The same kind of skip for level six, taken when saved attackDamage is 2 or more. Below
        // that, for example at 1, the upgrade steps stay in force.
        if (SavedGameProgress.instance.maxUnlockedLevel <= 6 && SavedFactors.instance.attackDamage >= 2)
        {
            guitaristUpgradeMovingArrow.SetActive(false);
            guitaristUpgradesButton.GetComponent<GraphicRaycaster>().enabled = false;
            guitaristUpgradesButton.GetComponent<Canvas>().overrideSorting = false;
            ActivateStartGameButton();
        }
    }
    #endregion
}
