/*
 * Drives one achievement row in a Unity UI. The serialized achievementName string picks a branch
 * that reads a saved counter and level, works out the target for the next tier, fills the name and
 * description texts, sets whether the claim button is enabled, and shows one star for the level.
 * OnEnable collects the star images and calls UpdateProgress, which resets the slider to zero.
 * Update then eases the slider toward progress/target over the following frames. ClaimAchievement
 * runs the reward background sequence on the AchievementsRewards object found in Start and
 * refreshes afterwards. IsFullyReceived and CanBeClaimed answer queries keyed on the same name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Achievement : MonoBehaviour
{
    /// <summary>
    /// Lists the achievement kinds; its 22 members pair one-for-one with the 22 name constants
    /// below, but the switches in this class match on the name strings.
    /// </summary>
    public enum AchievementType
    {
        KillEnemies,
        SpendMoney,
        SpendGoldenRecords,
        AttractToAutograph,
        BuyStageDefense,
        BuyBarriers,
        WinLevels,
        PopBubbles,
        HitLipsticks,
        BurnInPentagram,
        NoDestroyStage,
        FinishUniqueLevels,
        SlowdownWithNachos,
        KillBats,
        KillBees,
        KillDracula,
        KillTechnofan,
        BuySkillsAndMusicians,
        KillTechnofanBeforeSixthWave,
        KillTechnofanBeforeTenProjectile,
        KillEnemiesBeforeDracula,
        DestroyClownCarsBeforeDeployment,
    }

    /// <summary>
    /// Animated toward the fraction current/target, which UpdateProgress clamps to at most 1 before
    /// computing it.
    /// </summary>
    [SerializeField] Slider progressSlider;
    [SerializeField] Text progressSliderText;
    [SerializeField] Text achievementNameText;
    [SerializeField] Text achievementDescriptionText;
    /// <summary>
    /// Its child Images are gathered in OnEnable, and the one whose array index equals the
    /// achievement level is the only one left enabled.
    /// </summary>
    [SerializeField] GameObject levelStarsParent;
    [SerializeField] Button claimAchievementButton;
    /// <summary>
    /// Reset in OnDisable so the panel is in a known fade state when the row is shown again.
    /// </summary>
    [SerializeField] CanvasFader canvasGroupPanel;

    /// <summary>
    /// Target count for the tier being worked on, rewritten by each branch of
    /// UpdateAchievementProgress before UpdateProgress divides by it.
    /// </summary>
    private float maxAchievementProgress;
    /// <summary>
    /// Must exactly equal one of the *_ACHIEVEMENT_NAME values below; each switch in this class
    /// keys on it, so a typo in the inspector matches no case.
    /// </summary>
    [SerializeField] private string achievementName;
    private float currentAchievementProgress;
    /// <summary>
    /// Saved tier of this achievement; also used directly as an index into levelStars.
    /// </summary>
    private int achievementLevel;
    private Image[] levelStars;
    private AchievementsRewards achievementsRewards;
    /// <summary>
    /// Fraction the slider is eased toward; HandleSlider only reads it while isChangingSlider is
    /// true.
    /// </summary>
    private float sliderTargetValue;
    private bool isChangingSlider;

    /// <summary>
    /// These are the values matched against achievementName, not display text; most branches show a
    /// different title (for example, the unique-levels key is "Finish map").
    /// </summary>
    public const string KILLED_ENEMIES_ACHIEVEMENT_NAME = "Killed enemies";
    public const string MONEY_SPENT_ACHIEVEMENT_NAME = "Money spent";
    public const string GOLDEN_RECORDS_SPENT_ACHIEVEMENT_NAME = "Golden records spent";
    public const string ATTRACT_TO_AUTOGRAPH_ACHIEVEMENT_NAME = "Attract to autograph";
    public const string STAGE_DEFENSE_ACHIEVEMENT_NAME = "Stage defense";
    public const string BARRIERS_DEFENSE_ACHIEVEMENT_NAME = "Barriers defense";
    public const string WIN_LEVELS_ACHIEVEMENT_NAME = "Win levels";
    public const string POPPED_BUBBLES_ACHIEVEMENT_NAME = "Popped bubbles";
    public const string HIT_LIPSTICKS_ACHIEVEMENT_NAME = "Hit lipsticks";
    public const string FLAME_IN_PENTAGRAM_ACHIEVEMENT_NAME = "Flame in pentagram";
    public const string NO_DESTROYED_STAGE_ACHIEVEMENT_NAME = "No destroyed stage";
    public const string FINISH_UNIQUE_LEVELS_ACHIEVEMENT_NAME = "Finish map";
    public const string NACHOS_SLOW_DOWN_ACHIEVEMENT_NAME = "Nachos slow down";
    public const string KILL_BATS_ACHIEVEMENT_NAME = "Kill bats";
    public const string KILL_BEES_ACHIEVEMENT_NAME = "Kill bees";
    public const string KILL_DRACULA_ACHIEVEMENT_NAME = "Kill dracula";
    public const string KILL_TECHNOFAN_ACHIEVEMENT_NAME = "Kill technofan";
    public const string BUY_SKILLS_AND_MUSICIANS_ACHIEVEMENT_NAME = "Buy skills and musicians";
    public const string KILL_TECHNOFAN_BEFORE_SIXTH_WAVE_ACHIEVEMENT_NAME = "Kill technofan before sixth wave";
    public const string KILL_TECHNOFAN_BEFORE_TEN_PROJECTILE_ACHIEVEMENT_NAME = "Kill technofan before ten projectile";
    public const string KILL_ENEMIES_BEFORE_DRACULA_ACHIEVEMENT_NAME = "Kill enemies before dracula";
    public const string DESTROY_CLOWN_CARS_BEFORE_DEPLOYMENT_ACHIEVEMENT_NAME = "Destroy car before clown appears";
    /// <summary>
    /// PlayerPrefs key holding the bubble count, read in place of a SavedAchievements field for the
    /// bubbles achievement.
    /// </summary>
    public const string POPPED_BUBBLES_PLAYER_PREFS = "PoppedBubbles";
    public const int TECHNOFAN_WAVES_TO_ACHIEVEMENT = 6;

    /// <summary>
    /// Stars are re-gathered on each enable, before UpdateProgress indexes them.
    /// </summary>
    private void OnEnable()
    {
        // Unity returns components in hierarchy order, skips inactive children by default, and
        // includes an Image on the parent itself, which would shift every star index by one.
        levelStars = levelStarsParent.GetComponentsInChildren<Image>();
        UpdateProgress();
    }

    private void OnDisable()
    {
        // The fader is set to fade out over 0.12 and then rewound, so reopening the panel starts
        // from the same state each time.
        canvasGroupPanel.SetFadingOut(0.12f);
        canvasGroupPanel.Rewind();
    }

    private void Start()
    {
        // Found once; ShowClaimAchievementPanel dereferences it, so a claim before Start or with
        // no AchievementsRewards in the scene would fail.
        achievementsRewards = FindObjectOfType<AchievementsRewards>();
    }

    private void Update()
    {
        // The flag is set by UpdateProgress and cleared by HandleSlider once the slider reaches
        // its target.
        if (isChangingSlider)
        {
            HandleSlider();
        }
    }

    private void HandleSlider()
    {
        // Each frame moves the slider by the fraction deltaTime*3.5 of the remaining gap, e.g.
        // from 0 toward 0.8 at deltaTime 0.02: factor 0.07, new value 0.056. Once within 0.02 it
        // snaps to the target and stops.
        if (Mathf.Abs(progressSlider.value - sliderTargetValue) > 0.02f)
        {
            // LerpUnclamped means a frame longer than about 0.29 s (factor above 1) overshoots the
            // target instead of stopping at it; the next frame pulls it back.
            progressSlider.value = Mathf.LerpUnclamped(progressSlider.value, sliderTargetValue, Time.deltaTime * 3.5f);
        }
        else
        {
            progressSlider.value = sliderTargetValue;
            isChangingSlider = false;
        }
    }

    /// <summary>
    /// Recomputes everything from saved state; ShowClaimAchievementPanel calls it again after a
    /// claim.
    /// </summary>
    public void UpdateProgress()
    {
        UpdateAchievementProgress();
        // Counters can run past the tier target, e.g. 250 kills against a target of 100; clamping
        // keeps the text at "100/100" and the slider fraction at 1.
        if (currentAchievementProgress > maxAchievementProgress)
        {
            currentAchievementProgress = maxAchievementProgress;
        }

        // Restarting from zero makes the bar refill visibly on every refresh, even when the value
        // has not changed.
        progressSlider.value = 0;
        sliderTargetValue = currentAchievementProgress / maxAchievementProgress;
        isChangingSlider = true;
        progressSliderText.text = currentAchievementProgress + "/" + maxAchievementProgress;
        // Writes achievement state out on every refresh, so each enable and each claim triggers a
        // save.
        PlayerProgress.SaveAchievements();
    }

    /// <summary>
    /// Has no default case: an unmatched name leaves progress, target, texts, button and stars as
    /// they were.
    /// </summary>
    private void UpdateAchievementProgress()
    {
        switch (achievementName)
        {
            case KILLED_ENEMIES_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.killedEnemies;
                achievementLevel = SavedAchievements.instance.killedEnemiesLevel;
                // Ten-fold tiers: level 0 targets 10 kills, level 1 targets 100, level 2 targets
                // 1000.
                AdjustMaxLevelProgressExponentionally(achievementLevel);
                achievementNameText.text = KILLED_ENEMIES_ACHIEVEMENT_NAME;
                achievementDescriptionText.text = "Kill " + maxAchievementProgress + " enemies.";
                claimAchievementButton.interactable = AchievementsManager.EnemiesToKillAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case MONEY_SPENT_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.moneySpent;
                achievementLevel = SavedAchievements.instance.moneySpentLevel;
                // Level 0 targets 5000 dollars, level 2 targets 15000.
                AdjustMaxLevelProgressLinearly(achievementLevel, 5000);
                achievementNameText.text = MONEY_SPENT_ACHIEVEMENT_NAME;
                achievementDescriptionText.text = "Spend " + maxAchievementProgress + " dollars.";
                claimAchievementButton.interactable = AchievementsManager.MoneySpentAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case GOLDEN_RECORDS_SPENT_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.goldenRecordsSpent;
                achievementLevel = SavedAchievements.instance.goldenRecordsSpentLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 50);
                achievementNameText.text = "El Dorado";
                achievementDescriptionText.text = "Spend " + maxAchievementProgress + " golden records.";
                claimAchievementButton.interactable = AchievementsManager.GoldenRecordSpentAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case ATTRACT_TO_AUTOGRAPH_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.enemiesAttractToAutograph;
                achievementLevel = SavedAchievements.instance.enemiesAttractToAutographLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 50);
                achievementNameText.text = "So Fameous";
                achievementDescriptionText.text = "Attract " + maxAchievementProgress + " enemies to autograph.";
                claimAchievementButton.interactable = AchievementsManager.AttractEnemiesToAutographAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case STAGE_DEFENSE_ACHIEVEMENT_NAME:
                // Progress is stage health minus 30, e.g. health 90 gives 60, which meets the
                // level-1 target of (1+1)*30 = 60.
                currentAchievementProgress = SavedFactors.instance.sceneHealth - 30;
                achievementLevel = SavedAchievements.instance.stageUpgradeLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 30);
                achievementNameText.text = "Is it a stage or a castle?";
                achievementDescriptionText.text = "Upgrade stage to " + maxAchievementProgress;
                claimAchievementButton.interactable = AchievementsManager.StageDefenseAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case BARRIERS_DEFENSE_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedFactors.instance.barriersArmor;
                achievementLevel = SavedAchievements.instance.barriersUpgradeLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 30);
                achievementNameText.text = "Walls of China!";
                achievementDescriptionText.text = "Upgrade barriers to " + maxAchievementProgress;
                claimAchievementButton.interactable = AchievementsManager.BarriersDefenseAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case WIN_LEVELS_ACHIEVEMENT_NAME:
                achievementNameText.text = "On the rampage!";
                achievementLevel = SavedAchievements.instance.winLevelsLevelInRow;
                // This target is replaced two lines down by the linear ×5 rule, which is the value
                // the description shows.
                maxAchievementProgress = Achievements.GetAchievementLevelRange(achievementLevel);
                currentAchievementProgress = SavedAchievements.instance.winLevelsStreak;
                AdjustMaxLevelProgressLinearly(achievementLevel, 5);
                achievementDescriptionText.text = "Win " + maxAchievementProgress + " times in a row.";
                UpdateStarsLevel(levelStars, achievementLevel);
                // Unlike most branches, the button here follows a saved flag rather than an
                // AchievementsManager check.
                claimAchievementButton.interactable = SavedAchievements.instance.isWinLevelsCompleteLevelAchievement;
                // While the flag is set the bar is pinned full at the target, whatever the current
                // streak is.
                if (SavedAchievements.instance.isWinLevelsCompleteLevelAchievement)
                {
                    currentAchievementProgress = maxAchievementProgress;
                }
                else
                {
                    currentAchievementProgress = SavedAchievements.instance.winLevelsStreak;
                }

                break;
            case POPPED_BUBBLES_ACHIEVEMENT_NAME:
                // PlayerPrefs.GetInt returns 0 when the key has never been written, so a new
                // player starts at 0 bubbles.
                currentAchievementProgress = PlayerPrefs.GetInt(POPPED_BUBBLES_PLAYER_PREFS);
                achievementLevel = SavedAchievements.instance.poppedBubblesLevel;
                AdjustMaxLevelBubbles(achievementLevel);
                achievementNameText.text = "I feel bubbly!";
                achievementDescriptionText.text = "Pop " + maxAchievementProgress + " bubbles.";
                claimAchievementButton.interactable = AchievementsManager.PoppedBubblesAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case HIT_LIPSTICKS_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.hitLipsticks;
                achievementLevel = SavedAchievements.instance.hitLipsticksLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 50);
                achievementNameText.text = "Too much makeup!";
                achievementDescriptionText.text = "Hit " + maxAchievementProgress + " lipsticks.";
                claimAchievementButton.interactable = AchievementsManager.HitLipsticksAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case FLAME_IN_PENTAGRAM_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.flameInPentagram;
                achievementLevel = SavedAchievements.instance.flameInPentagramLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 50);
                achievementNameText.text = "So Devilish";
                achievementDescriptionText.text = "Flame " + maxAchievementProgress + " enemies.";
                claimAchievementButton.interactable = AchievementsManager.FlameInPentagramAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case NO_DESTROYED_STAGE_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.noDestroyedStageWins;
                achievementLevel = SavedAchievements.instance.noDestroyedStageWinsLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 3);
                achievementNameText.text = "Can't touch this.";
                achievementDescriptionText.text = "Win invincible " + maxAchievementProgress + " times.";
                claimAchievementButton.interactable = AchievementsManager.NoDestroyedStageAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case FINISH_UNIQUE_LEVELS_ACHIEVEMENT_NAME:
                // Completed levels are counted as one less than the highest unlocked level, e.g.
                // level 7 unlocked gives 6 completed.
                currentAchievementProgress = SavedGameProgress.instance.maxUnlockedLevel - 1;
                achievementLevel = SavedAchievements.instance.finishUniqueLevelsLevel;
                maxAchievementProgress = Achievements.GetAchievementLevelRange(achievementLevel);
                achievementNameText.text = "Level up!";
                achievementDescriptionText.text = "Complete " + maxAchievementProgress + " levels.";
                // The button state is computed locally: it is enabled only when the level is not
                // the maximum and the count has reached the target.
                claimAchievementButton.interactable = achievementLevel != AchievementsManager.maxAchievementLevel &&
                                                      currentAchievementProgress >= maxAchievementProgress;
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case NACHOS_SLOW_DOWN_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.nachosSlowDownEnemies;
                achievementLevel = SavedAchievements.instance.nachosSlowDownEnemiesLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 50);
                achievementNameText.text = "Gotta eat them all!";
                achievementDescriptionText.text = "Slow down " + maxAchievementProgress + " enemies.";
                claimAchievementButton.interactable = AchievementsManager.NachosSlowDownAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case KILL_BATS_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.killedBats;
                achievementLevel = SavedAchievements.instance.killedBatsLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 15);
                achievementNameText.text = "They're in my hair!!!";
                achievementDescriptionText.text = "Kill " + maxAchievementProgress + " bats.";
                claimAchievementButton.interactable = AchievementsManager.KillBatsAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case KILL_BEES_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.killedBees;
                achievementLevel = SavedAchievements.instance.killedBeesLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 15);
                achievementNameText.text = "I BEElieve i can fly!";
                achievementDescriptionText.text = "Kill " + maxAchievementProgress + " bees.";
                claimAchievementButton.interactable = AchievementsManager.KillBeesAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case KILL_DRACULA_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.killedDracula;
                achievementLevel = SavedAchievements.instance.killedDraculaLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 2);
                achievementNameText.text = "NotSoCoolah";
                achievementDescriptionText.text = "Kill Dracula " + maxAchievementProgress + " times.";
                claimAchievementButton.interactable = AchievementsManager.KillDraculaAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case KILL_TECHNOFAN_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.killedTechnofan;
                achievementLevel = SavedAchievements.instance.killedTechnofanLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 2);
                achievementNameText.text = "You call this music?";
                achievementDescriptionText.text = "Kill Technofan " + maxAchievementProgress + " times.";
                claimAchievementButton.interactable = AchievementsManager.KillTechnofanAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case BUY_SKILLS_AND_MUSICIANS_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.boughtSkillsAndMusicians;
                achievementLevel = SavedAchievements.instance.boughtSkillsAndMusiciansLevel;
                // Grows by 2 per tier (level 0 needs 3, level 2 needs 7) and does not go through
                // the max-level rule of the Adjust helpers.
                maxAchievementProgress = achievementLevel * 2 + 3;
                achievementNameText.text = "Got em all!";
                achievementDescriptionText.text = "Buy " + maxAchievementProgress + " skills or musicians.";
                claimAchievementButton.interactable = AchievementsManager.BuySkillsAndMusiciansAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case KILL_TECHNOFAN_BEFORE_SIXTH_WAVE_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.killTechnofanBeforeSixthWave;
                achievementLevel = SavedAchievements.instance.killTechnofanBeforeSixthWaveLevel;
                // With ratio 1 the target is simply level+1 kills, until the max level.
                AdjustMaxLevelProgressLinearly(achievementLevel, 1);
                achievementNameText.text = "Just buy headphones..";
                achievementDescriptionText.text = "Kill Technofan before 6th wave " + maxAchievementProgress + " times.";
                claimAchievementButton.interactable = AchievementsManager.KillTechnofanBeforeSixthWaveAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case KILL_TECHNOFAN_BEFORE_TEN_PROJECTILE_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumber;
                achievementLevel = SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumberLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 1);
                achievementNameText.text = "Don't stop the music!";
                achievementDescriptionText.text = "Kill Technofan before 10th projectile " + maxAchievementProgress + " times.";
                claimAchievementButton.interactable = AchievementsManager.KillTechnofanBeforeTenProjectileAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case KILL_ENEMIES_BEFORE_DRACULA_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.killEnemiesBeforeDracula;
                achievementLevel = SavedAchievements.instance.killEnemiesBeforeDraculaLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 10);
                achievementNameText.text = "I see you!";
                achievementDescriptionText.text = "Kill " + maxAchievementProgress + " enemies before Dracula.";
                claimAchievementButton.interactable = AchievementsManager.KillEnemiesBeforeDraculaAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
            case DESTROY_CLOWN_CARS_BEFORE_DEPLOYMENT_ACHIEVEMENT_NAME:
                currentAchievementProgress = SavedAchievements.instance.destroyClownCarsBeforeDeployment;
                achievementLevel = SavedAchievements.instance.destroyClownCarsBeforeDeploymentLevel;
                AdjustMaxLevelProgressLinearly(achievementLevel, 10);
                achievementNameText.text = "Better safe than sorry!";
                achievementDescriptionText.text = "Destroy " + maxAchievementProgress + " cars before they spawn clown.";
                claimAchievementButton.interactable = AchievementsManager.DestroyClownCarsBeforeDeploymentAchievementToReceive();
                UpdateStarsLevel(levelStars, achievementLevel);
                break;
        }
    }

    /// <summary>
    /// Maps a count to a tier from 0 to 5 using the upper bounds 5, 15, 30, 45 and 59; e.g. 20
    /// gives 2 and 60 gives 5.
    /// </summary>
    private int GetUniqueLevelsLevel(float level)
    {
        if (level <= 5) return 0;
        if (level <= 15) return 1;
        if (level <= 30) return 2;
        if (level <= 45) return 3;
        if (level <= 59) return 4;
        return 5;
    }

    /// <summary>
    /// Hides every star and then shows only the one at currentLevel; the array needs at least
    /// currentLevel+1 entries, or indexing throws IndexOutOfRangeException.
    /// </summary>
    private void UpdateStarsLevel(Image[] starsImage, int currentLevel)
    {
        foreach (Image star in starsImage)
        {
            star.enabled = false;
        }

        starsImage[currentLevel].enabled = true;
    }

    private IEnumerator ShowClaimAchievementPanel()
    {
        // Disabled first so the claim cannot be pressed again while the sequence runs;
        // UpdateProgress at the end sets it again from saved state.
        claimAchievementButton.interactable = false;
        // Waits on whatever ActivateBackground returns before moving on.
        yield return achievementsRewards.ActivateBackground();
        // Stops every coroutine running on the rewards object, not only the ones this sequence
        // started.
        achievementsRewards.StopAllCoroutines();
        // Started on this component, so deactivating this row's GameObject would stop it before
        // UpdateProgress runs.
        yield return StartCoroutine(achievementsRewards.DeactivateBackground());
        UpdateProgress();
    }

    /// <summary>
    /// The sound plays at once; the panel sequence runs over later frames.
    /// </summary>
    public void ClaimAchievement()
    {
        SoundManager.instance.PlayClaimSound();
        StartCoroutine(ShowClaimAchievementPanel());
    }

    /// <summary>
    /// Fixed table rather than a formula: levels 0–3 target 10, 50, 100 and 200, and any higher
    /// level targets 500.
    /// </summary>
    private void AdjustMaxLevelBubbles(int actualAchievementLevel)
    {
        switch (actualAchievementLevel)
        {
            case 0:
                maxAchievementProgress = 10;
                break;
            case 1:
                maxAchievementProgress = 50;
                break;
            case 2:
                maxAchievementProgress = 100;
                break;
            case 3:
                maxAchievementProgress = 200;
                break;
            default:
                maxAchievementProgress = 500;
                break;
        }
    }

    /// <summary>
    /// Below the max level the target is the next tier, (level+1)*ratio, e.g. ratio 50 at level 2
    /// gives 150. At or above the max level it is level*ratio, the same target as the last tier, so
    /// a finished achievement shows a full bar instead of a new goal.
    /// </summary>
    private void AdjustMaxLevelProgressLinearly(float achievementLevel, int achievementRatio)
    {
        if (achievementLevel < AchievementsManager.maxAchievementLevel)
        {
            maxAchievementProgress = (achievementLevel + 1) * achievementRatio;
        }
        else
        {
            maxAchievementProgress = achievementLevel * achievementRatio;
        }
    }

    /// <summary>
    /// Same capping rule as the linear helper with powers of ten: 10^(level+1) below the max level
    /// and 10^level at it, e.g. level 2 gives 1000.
    /// </summary>
    private void AdjustMaxLevelProgressExponentionally(float achievementLevel)
    {
        if (achievementLevel < AchievementsManager.maxAchievementLevel)
        {
            maxAchievementProgress = Mathf.Pow(10, (achievementLevel + 1));
        }
        else
        {
            maxAchievementProgress = Mathf.Pow(10, achievementLevel);
        }
    }

    /// <summary>
    /// Reads only the saved level of the matched achievement and asks
    /// AchievementsManager.IsMaxLevel about it. An unmatched name throws instead of returning
    /// false, so every serialized name must be one of the constants.
    /// </summary>
    public bool IsFullyReceived()
    {
        switch (achievementName)
        {
            case KILLED_ENEMIES_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.killedEnemiesLevel, AchievementsManager.maxAchievementLevel);
            case MONEY_SPENT_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.moneySpentLevel, AchievementsManager.maxAchievementLevel);
            case GOLDEN_RECORDS_SPENT_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.goldenRecordsSpentLevel, AchievementsManager.maxAchievementLevel);
            case ATTRACT_TO_AUTOGRAPH_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.enemiesAttractToAutographLevel, AchievementsManager.maxAchievementLevel);
            case STAGE_DEFENSE_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.stageUpgradeLevel, AchievementsManager.maxAchievementLevel);
            case BARRIERS_DEFENSE_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.barriersUpgradeLevel, AchievementsManager.maxAchievementLevel);
            case WIN_LEVELS_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.winLevelsLevelInRow, AchievementsManager.maxAchievementLevel);
            case POPPED_BUBBLES_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.poppedBubblesLevel, AchievementsManager.maxAchievementLevel);
            case HIT_LIPSTICKS_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.hitLipsticksLevel, AchievementsManager.maxAchievementLevel);
            case FLAME_IN_PENTAGRAM_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.flameInPentagramLevel, AchievementsManager.maxAchievementLevel);
            case NO_DESTROYED_STAGE_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.noDestroyedStageWinsLevel, AchievementsManager.maxAchievementLevel);
            case FINISH_UNIQUE_LEVELS_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.finishUniqueLevelsLevel, AchievementsManager.maxAchievementLevel);
            case NACHOS_SLOW_DOWN_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.nachosSlowDownEnemiesLevel, AchievementsManager.maxAchievementLevel);
            case KILL_BATS_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.killedBatsLevel, AchievementsManager.maxAchievementLevel);
            case KILL_BEES_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.killedBeesLevel, AchievementsManager.maxAchievementLevel);
            case KILL_DRACULA_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.killedDraculaLevel, AchievementsManager.maxAchievementLevel);
            case KILL_TECHNOFAN_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.killedTechnofanLevel, AchievementsManager.maxAchievementLevel);
            case BUY_SKILLS_AND_MUSICIANS_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.boughtSkillsAndMusiciansLevel, AchievementsManager.maxAchievementLevel);
            case KILL_TECHNOFAN_BEFORE_SIXTH_WAVE_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.killTechnofanBeforeSixthWaveLevel, AchievementsManager.maxAchievementLevel);
            case KILL_TECHNOFAN_BEFORE_TEN_PROJECTILE_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumberLevel, AchievementsManager.maxAchievementLevel);
            case KILL_ENEMIES_BEFORE_DRACULA_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.killEnemiesBeforeDraculaLevel, AchievementsManager.maxAchievementLevel);
            case DESTROY_CLOWN_CARS_BEFORE_DEPLOYMENT_ACHIEVEMENT_NAME:
                return AchievementsManager.IsMaxLevel(SavedAchievements.instance.destroyClownCarsBeforeDeploymentLevel, AchievementsManager.maxAchievementLevel);
            default:
                throw new ArgumentOutOfRangeException("achievementName", achievementName, null);
        }
    }

    /// <summary>
    /// Mostly mirrors the button logic in UpdateAchievementProgress, but for unique levels it calls
    /// FinishUniqueLevelsAchievementToReceive, whereas the display branch computes the button state
    /// itself. An unmatched name throws.
    /// </summary>
    public bool CanBeClaimed()
    {
        switch (achievementName)
        {
            case KILLED_ENEMIES_ACHIEVEMENT_NAME:
                return AchievementsManager.EnemiesToKillAchievementToReceive();
            case MONEY_SPENT_ACHIEVEMENT_NAME:
                return AchievementsManager.MoneySpentAchievementToReceive();
            case GOLDEN_RECORDS_SPENT_ACHIEVEMENT_NAME:
                return AchievementsManager.GoldenRecordSpentAchievementToReceive();
            case ATTRACT_TO_AUTOGRAPH_ACHIEVEMENT_NAME:
                return AchievementsManager.AttractEnemiesToAutographAchievementToReceive();
            case STAGE_DEFENSE_ACHIEVEMENT_NAME:
                return AchievementsManager.StageDefenseAchievementToReceive();
            case BARRIERS_DEFENSE_ACHIEVEMENT_NAME:
                return AchievementsManager.BarriersDefenseAchievementToReceive();
            case WIN_LEVELS_ACHIEVEMENT_NAME:
                // True either from the saved completion flag that the display branch uses, or from
                // the manager's own streak check.
                return SavedAchievements.instance.isWinLevelsCompleteLevelAchievement || AchievementsManager.WinLevelsAchievementToReceive();
            case POPPED_BUBBLES_ACHIEVEMENT_NAME:
                return AchievementsManager.PoppedBubblesAchievementToReceive();
            case HIT_LIPSTICKS_ACHIEVEMENT_NAME:
                return AchievementsManager.HitLipsticksAchievementToReceive();
            case FLAME_IN_PENTAGRAM_ACHIEVEMENT_NAME:
                return AchievementsManager.FlameInPentagramAchievementToReceive();
            case NO_DESTROYED_STAGE_ACHIEVEMENT_NAME:
                return AchievementsManager.NoDestroyedStageAchievementToReceive();
            case FINISH_UNIQUE_LEVELS_ACHIEVEMENT_NAME:
                return AchievementsManager.FinishUniqueLevelsAchievementToReceive();
            case NACHOS_SLOW_DOWN_ACHIEVEMENT_NAME:
                return AchievementsManager.NachosSlowDownAchievementToReceive();
            case KILL_BATS_ACHIEVEMENT_NAME:
                return AchievementsManager.KillBatsAchievementToReceive();
            case KILL_BEES_ACHIEVEMENT_NAME:
                return AchievementsManager.KillBeesAchievementToReceive();
            case KILL_DRACULA_ACHIEVEMENT_NAME:
                return AchievementsManager.KillDraculaAchievementToReceive();
            case KILL_TECHNOFAN_ACHIEVEMENT_NAME:
                return AchievementsManager.KillTechnofanAchievementToReceive();
            case BUY_SKILLS_AND_MUSICIANS_ACHIEVEMENT_NAME:
                return AchievementsManager.BuySkillsAndMusiciansAchievementToReceive();
            case KILL_TECHNOFAN_BEFORE_SIXTH_WAVE_ACHIEVEMENT_NAME:
                return AchievementsManager.KillTechnofanBeforeSixthWaveAchievementToReceive();
            case KILL_TECHNOFAN_BEFORE_TEN_PROJECTILE_ACHIEVEMENT_NAME:
                return AchievementsManager.KillTechnofanBeforeTenProjectileAchievementToReceive();
            case KILL_ENEMIES_BEFORE_DRACULA_ACHIEVEMENT_NAME:
                return AchievementsManager.KillEnemiesBeforeDraculaAchievementToReceive();
            case DESTROY_CLOWN_CARS_BEFORE_DEPLOYMENT_ACHIEVEMENT_NAME:
                return AchievementsManager.DestroyClownCarsBeforeDeploymentAchievementToReceive();
            default:
                throw new ArgumentOutOfRangeException("achievementName", achievementName, null);
        }
    }
}
