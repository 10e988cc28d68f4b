/*
 * Seeds all saved progress with starting values the first time the game runs and makes sure a band
 * name is asked for. Awake uses a PlayerPrefs flag to detect the first run, then calls
 * SetupFirstPrefs, which resets every saved singleton (progress, money, musicians, contracts,
 * achievements, costs, factors, wheel, stars) and writes them with PlayerProgress.SaveAll.
 * SetGuitaristPrefs resets only the combat factors and saves them alone. ResetFirstSave clears the
 * flag so the next Awake seeds everything again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Contracts;

public class FirstSave : MonoBehaviour {
	[HideInInspector]
	public static FirstSave instance;
	private int firstRun;

	private void Awake() {
		// Set at process level at the start of Awake, before any of the saving code below runs.
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes", EnvironmentVariableTarget.Process);

		instance = this;

		// PlayerPrefs.GetInt returns 0 for a missing key, so an unset flag counts as a first run;
		// it is set to 1 before seeding so that seeding happens once.
		firstRun = PlayerPrefs.GetInt("checkFirst");
		if(firstRun == 0) {
			firstRun = 1;
			PlayerPrefs.SetInt("checkFirst", firstRun);


			SetupFirstPrefs();
			FindObjectOfType<MainMenuUIManager>().OpenBandNamePanel();
		}

		// Checked separately from the first-run flag, so a later start with no saved band name
		// still opens the name panel.
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("BAND_NAME")))
		{
			FindObjectOfType<MainMenuUIManager>().OpenBandNamePanel();
		}
	}

	/// <summary>
	/// Every singleton field is assigned before PlayerProgress.SaveAll at the end, so a partly
	/// seeded state is never written by this method.
	/// </summary>
	public static void SetupFirstPrefs()
	{
		//setup playerPrefs
		Debug.Log("FIRST SAVE");
		PlayerPrefs.SetInt("key" + 0, 1);
		PlayerPrefs.SetFloat("sfx", 1);


		//savedgameprogress
		SavedGameProgress.instance.maxUnlockedLevel = 0;
		SavedGameProgress.instance.sfx = 1;
		SavedGameProgress.instance.isGameRated = false;

		//savedplayervariables
		SavedPlayerVariables.instance.earnedMoney = 2500;
		SavedPlayerVariables.instance.earnedGoldenRecords = 25;
		SavedPlayerVariables.instance.bandExperience = 0;
		SavedPlayerVariables.instance.bandLevel = 0;
		SavedPlayerVariables.instance.earnedDiamonds = 0;

		//savedUnlockedMusicians
		SavedUnlockedMusicians.instance.guitarisIsUnlocked = true;
		// Only the guitarist begins unlocked, and every musician starts at upgrade level 0.
		SavedUnlockedMusicians.instance.bassistIsUnlocked = false;
		SavedUnlockedMusicians.instance.drummerIsUnlocked = false;
		SavedUnlockedMusicians.instance.vocalistIsUnlocked = false;
		SavedUnlockedMusicians.instance.currentUpgradeGuitarist = 0;
		SavedUnlockedMusicians.instance.currentUpgradeBassist = 0;
		SavedUnlockedMusicians.instance.currentUpgradeVocalist = 0;
		SavedUnlockedMusicians.instance.currentUpgradeDrummer = 0;

		// Goals and rewards are emptied and savedDay set to -1 before GenerateNewContracts is
		// called.
		SavedContracts.instance.savedGoals.Clear();
		SavedContracts.instance.savedRewards.Clear();
		SavedContracts.instance.savedDay = -1;
		SavedContracts.instance.areRewardsClaimed = false;

		ContractsManager.GenerateNewContracts();

		//savedachievements
		SavedAchievements.instance.killedEnemies = 0;
		SavedAchievements.instance.killedEnemiesLevel = 0;
		SavedAchievements.instance.moneySpent = 0;
		SavedAchievements.instance.moneySpentLevel = 0;
		SavedAchievements.instance.isNotificationMoneySpentShown = false;
		SavedAchievements.instance.goldenRecordsSpent = 0;
		SavedAchievements.instance.goldenRecordsSpentLevel = 0;
		SavedAchievements.instance.isNotificationGoldenRecordsSpentShown = false;
		SavedAchievements.instance.enemiesAttractToAutograph = 0;
		SavedAchievements.instance.enemiesAttractToAutographLevel = 0;
		SavedAchievements.instance.stageUpgradeLevel = 0;
		SavedAchievements.instance.isNotificationStageUpgradeShown = false;
		SavedAchievements.instance.barriersUpgradeLevel = 0;
		SavedAchievements.instance.isNotificationBarriersUpgradeShown = false;
		SavedAchievements.instance.winLevelsStreak = 0;
		SavedAchievements.instance.winLevelsLevelInRow = 0;
		SavedAchievements.instance.isWinLevelsCompleteLevelAchievement = false;
		SavedAchievements.instance.poppedBubblesLevel = 0;
		SavedAchievements.instance.hitLipsticks = 0;
		SavedAchievements.instance.hitLipsticksLevel = 0;
		SavedAchievements.instance.flameInPentagram = 0;
		SavedAchievements.instance.flameInPentagramLevel = 0;
		SavedAchievements.instance.noDestroyedStageWins = 0;
		SavedAchievements.instance.noDestroyedStageWinsLevel = 0;
		SavedAchievements.instance.finishUniqueLevelsLevel = 0;
		SavedAchievements.instance.nachosSlowDownEnemies = 0;
		SavedAchievements.instance.nachosSlowDownEnemiesLevel = 0;
		SavedAchievements.instance.killedBats = 0;
		SavedAchievements.instance.killedBatsLevel = 0;
		SavedAchievements.instance.killedBees = 0;
		SavedAchievements.instance.killedBeesLevel = 0;
		SavedAchievements.instance.killedTechnofan = 0;
		SavedAchievements.instance.killedTechnofanLevel = 0;
		SavedAchievements.instance.killedDracula = 0;
		SavedAchievements.instance.killedDraculaLevel = 0;
		SavedAchievements.instance.boughtSkillsAndMusicians = 0;
		SavedAchievements.instance.boughtSkillsAndMusiciansLevel = 0;
		SavedAchievements.instance.killTechnofanBeforeSixthWave = 0;
		SavedAchievements.instance.killTechnofanBeforeSixthWaveLevel = 0;
		SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumber = 0;
		SavedAchievements.instance.killTechnofanAndUnderTenProjectilesNumberLevel = 0;
		SavedAchievements.instance.killEnemiesBeforeDracula = 0;
		SavedAchievements.instance.killEnemiesBeforeDraculaLevel = 0;
		SavedAchievements.instance.destroyClownCarsBeforeDeployment = 0;
		SavedAchievements.instance.destroyClownCarsBeforeDeploymentLevel = 0;
		SavedAchievements.instance.crowdDiverAndMegaDrummer = 0;
		SavedAchievements.instance.megaDrummer = 0;
		SavedAchievements.instance.masterOfNachosAndMegaDrummer = 0;
		SavedAchievements.instance.invincibleAmount = 0;
		SavedAchievements.instance.dailyRewardsCurrentDay = 0;
		// DateTime.MinValue is earlier than any real date, so the stored timestamp lies before
		// every possible current time.
		SavedAchievements.instance.lastDailyRewardReceivedDate = DateTime.MinValue;

		//savedcosts
		SavedCosts.instance.attackDamageCurrentcost = 1000;
		SavedCosts.instance.criticalChanceCurrentcost = 1000;
		SavedCosts.instance.doubleShotCurrentcost = 1000;
		SavedCosts.instance.recoilPowerCurrentcost = 1000;
		SavedCosts.instance.barriersCurrentCost = 500;
		SavedCosts.instance.stageHelathCurrentCost = 500;
		SavedCosts.instance.lastUpgradeDateAndTime = DateTime.MinValue;

		//savedfactors
		SavedFactors.instance.attackDamage = GamePrefs.startAttackDamage;
		SavedFactors.instance.barriersArmor = GamePrefs.stageBarriers;
		SavedFactors.instance.criticalChance = GamePrefs.startCriticalChance;
		SavedFactors.instance.doubleShotChance = GamePrefs.startDoubleshotChance;
		SavedFactors.instance.recoilPower = GamePrefs.startRecoilPower;
		SavedFactors.instance.sceneHealth = GamePrefs.stageHealth;
		// A new empty dictionary replaces any earlier skill ownership.
		SavedFactors.instance.skills = new Dictionary<string, bool>();
		// Writes SKILL_SLOTS_NUMBER entries, so the existing slots collection must have at least
		// that many elements.
		for (int i = 0; i < SkillsContainer.SKILL_SLOTS_NUMBER; i++)
		{
			SavedFactors.instance.slots[i] = String.Empty;
		}

		//savedwheeloffortune
		SavedWheelOfFortune.instance.isClaimed = false;
		SavedWheelOfFortune.instance.lastDay = -1;
		SavedWheelOfFortune.instance.dueHour = -1;

		//star achievements
		SavedGameProgress.instance.starsUnlockedOnLevels.Clear();
		// One zero per level, so later code can index stars by level number from 0 up to
		// NUMBER_OF_LEVELS - 1.
		for (int i = 0; i < GameSetting.NUMBER_OF_LEVELS; i++)
		{
			SavedGameProgress.instance.starsUnlockedOnLevels.Add(0);
		}

		SavedGameProgress.instance.lastLevelNotificationShown = false;
		// Both bit arrays are recreated at their fixed lengths with every bit false.
		SavedGameProgress.instance.padlockAnimationPlayerArray = new System.Collections.BitArray(SavedGameProgress.PadlockAnimationBitArrayLength, false);
		SavedGameProgress.instance.themeAnimationPlayerArray = new System.Collections.BitArray(SavedGameProgress.ThemeAnimationBitArrayLength, false);

		// Sets the same six factors as above again and saves them through SaveFactors before
		// SaveAll runs.
		SetGuitaristPrefs("GUITARIST");

		PlayerProgress.SaveAll();
	}

	/// <summary>
	/// Resets attack damage, critical and double-shot chance, recoil, stage health and barrier
	/// armor to the GamePrefs starting values, then saves the factors alone.
	/// </summary>
	public static void SetGuitaristPrefs(string keyGuitarist)
	{
		SavedFactors.instance.attackDamage = GamePrefs.startAttackDamage;
		SavedFactors.instance.criticalChance = GamePrefs.startCriticalChance;
		SavedFactors.instance.doubleShotChance = GamePrefs.startDoubleshotChance;
		SavedFactors.instance.recoilPower = GamePrefs.startRecoilPower;
		SavedFactors.instance.sceneHealth = GamePrefs.stageHealth;
		SavedFactors.instance.barriersArmor = GamePrefs.stageBarriers;

		PlayerProgress.SaveFactors();
	}

	/// <summary>
	/// Only clears the flag; saved data stays until the next Awake reseeds it.
	/// </summary>
	public void ResetFirstSave() {
		PlayerPrefs.SetInt("checkFirst", 0);
	}
}
