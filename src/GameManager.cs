/*
 * Tracks one level's kills, money and play time and settles the result when the level ends. Start
 * reads the kill target from EnemiesManager. IncrementEnemiesKilled and CheckWin let a level end
 * in WinGame once that target is reached with the stage still standing. WinGame awards stars,
 * money, experience, unlocks and contract or achievement progress, and raises EventWinGame.
 * GameOver pays out earned money and raises EventLoseGame. GameResumed continues a lost level
 * once, at half stage health. paidMoney records what has already been paid out, so money is never
 * credited twice between a loss and a later win.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	[SerializeField]
	private GameObject blockingPanel;

	private MapUIController mapUIController;
	private GameManager gameManager;
	[Header("Arrows")]
	[SerializeField]
	private GameObject replayMovingArrow;
	[SerializeField]
	private GameObject nextLevelMovingArrow;
	[SerializeField]
	private GameObject goToMapMovingArrow;

	[Header("GameWinButtons")]
	[SerializeField]
	private GameObject winReplayButton;
	[SerializeField]
	private GameObject winNextLevelButton;
	[SerializeField]
	private GameObject winMenuButton;
	[Header("GameOverButton")]
	[SerializeField]
	private GameObject overReplayButton;
	[SerializeField]
	private GameObject overNextLevelButton;
	[SerializeField]
	private GameObject overMenuButton;
    [SerializeField]
    private Button pauseButton;
    [SerializeField]
    private GameObject stageObject;
	[SerializeField]
	private GameObject vocalistObject;
	[SerializeField]
	private GameObject starsInfo;
	[SerializeField]
	private Button goToNextLevelButton;

	private BandExperienceAgent bandExperienceInstance;
	private GameUIManager uiManager;
	private Stage stage;

	/// <summary>
	/// Kills so far, money earned this level, money already credited to MoneyManager, and the kill
	/// target taken from EnemiesManager in Start.
	/// </summary>
	private int countEnemyDie;
	private int earnedMoney;
	private int paidMoney;
	private int enemiesToKill;

	private int claimedStars;

	private float timePlayed;

	private CameraShakeEffect cameraShake;

	public static event System.Action EventWinGame;
	public static event System.Action EventLoseGame;

	private const string STARS_SCORE_ANIM = "StarScore";
	public GameObject StageObject
    {
        get
        {
			return stageObject;
        }
    }

	public int CountEnemyDie {
		get {
			return countEnemyDie;
		}
	}

	public int EnemiesLeft {
		get {
			return enemiesToKill - countEnemyDie;
		}
	}

	/// <summary>
	/// True while at most 10% of the target is left and no continue has been used. With 50 to kill
	/// and 5 left, 5 &lt;= 5.0, so the level can be continued.
	/// </summary>
	public bool CanContinueLevel
	{
		get { return EnemiesLeft <= enemiesToKill * 0.1f && !isLevelAlreadyContinued; }   
	}

	public float TimePlayed {
		get {
			return timePlayed;
		}
	}

	public int EarnedMoney {
		get {
			return earnedMoney;
		}
	}

	public GameObject VocalistObject {
		get {
			return vocalistObject;
		}
	}


	/// <summary>
	/// Level numbers that disable the next-level button after a win; the second list holds the boss
	/// levels.
	/// </summary>
	List<int> returnToMenuLevels = new List<int>() { 13, 14, 28, 29, 37, 43, 44, 58, 59, 60 };
	List<int> bossLevels = new List<int>() { 14, 29, 44, 59 };
	bool isLevelAlreadyContinued;

	private void Awake() {
		cameraShake = FindObjectOfType<CameraShakeEffect>();
	}

	private void Update() {
		timePlayed += Time.deltaTime;
	}

	public void TakeMoneyFromEnemy(int amount) {
		earnedMoney += amount;
		uiManager.UpdateEarnedMoneyUI(earnedMoney);
	}

	public void PauseGame() {
		Time.timeScale = 0;
		cameraShake.isStoped = true;
	}

	public void UnPauseGame() {
		Time.timeScale = 1;
		cameraShake.isStoped = false;
		cameraShake.ShakeCamera();
	}

	/// <summary>
	/// Caps the frame rate at 60 and reads the kill target in Start rather than Awake, after
	/// EnemiesManager has filled AllEnemiesCount in its own Awake.
	/// </summary>
	private void Start() {

		Application.targetFrameRate = 60;

		FindComponents();
		enemiesToKill = EnemiesManager.instance.AllEnemiesCount;

		BlockPauseOnTutorial();
	}

	/// <summary>
	/// Pause stays locked while no level beyond the first has been unlocked.
	/// </summary>
	private void BlockPauseOnTutorial() {
		if(SavedGameProgress.instance.maxUnlockedLevel == 0) {
			pauseButton.interactable = false;
		}
	}

	private void FindComponents() {
		bandExperienceInstance = FindObjectOfType<BandExperienceAgent>();
		cameraShake = FindObjectOfType<CameraShakeEffect>();

		uiManager = GameSetting.referenceUIManager;
		stage = GameSetting.referenceStage;
	}

	public void IncrementEnemiesKilled() {
		countEnemyDie += 1;
		uiManager.UpdateWaveProgressBar(countEnemyDie, enemiesToKill);
	}

	/// <summary>
	/// Needs the exact target and a living stage. On survival levels the target is int.MaxValue, so
	/// this never fires.
	/// </summary>
	public void CheckWin() {
		if(countEnemyDie == enemiesToKill && stage.HealthActual > 0) {
			WinGame();
		}
	}

	/// <summary>
	/// Raises the button above a blocking panel by overriding its canvas sorting to order 1 and
	/// keeping its raycaster on; otherwise it returns it to order 0 and makes it unclickable.
	/// </summary>
	void SetButtonOnCanvasGroup(GameObject button,bool inFront)
    {
		Canvas canvas = button.GetComponent<Canvas>();
		canvas.overrideSorting = inFront ? true : false;
		canvas.sortingOrder = inFront ? 1 : 0;
		button.GetComponent<UnityEngine.UI.GraphicRaycaster>().enabled = inFront;
	}

	/// <summary>
	/// While maxUnlockedLevel is 6 or lower, the blocking panel and arrow leave only the replay
	/// button usable.
	/// </summary>
	public void GameOver()
	{
		if (SavedGameProgress.instance.maxUnlockedLevel <= 6) {
			blockingPanel.SetActive(true);
			replayMovingArrow.SetActive(true);
			SetButtonOnCanvasGroup(overReplayButton, true);
			SetButtonOnCanvasGroup(overNextLevelButton, false);
			SetButtonOnCanvasGroup(overMenuButton, false);
		}
		Contracts.ContractsManager.instance.ResetGoal(Contracts.GoalType.WinStagesInARow);
		Achievements.ResetIncrementWinLevels();
		LockPauseButton();
		bandExperienceInstance.SetBandExp(150);
		// Only the part not yet credited is paid, and paidMoney is moved up so that a win after
		// GameResumed adds just the difference.
		MoneyManager.AddMoney(earnedMoney - paidMoney);
		paidMoney = earnedMoney;
		uiManager.GameOver();
		cameraShake.isStoped = true;
		AccuracyManager.instance.Clear();

		if (EventLoseGame != null)
		{
			EventLoseGame();
		}
	}

	void LockPauseButton()
	{
		pauseButton.interactable = false;
	}

	/// <summary>
	/// Order matters: RateGame reads the old star record before GiveStars updates it, and
	/// TryToUnlockNextLevel raises maxUnlockedLevel before SetIsTourFinishNotificationShown and the
	/// final check read it.
	/// </summary>
	private void WinGame() {
		SetupTutorialButtons();
		goToNextLevelButton.interactable = (!returnToMenuLevels.Contains(Data.instance.CurrentPlayedLevel) && !bossLevels.Contains(Data.instance.CurrentPlayedLevel));
		LockPauseButton();
		PauseGame();
		SoundManager.instance.FadeOut();
		SoundManager.instance.PlaySoundWin();
		RateGame();
		AddMoneyAndExperience();
		TryToUnlockNextLevel();
		SetIsTourFinishNotificationShown();
		// Level 0 gives no contract or win-streak progress.
		if (Data.instance.CurrentPlayedLevel != 0) {
			Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.WinStages, false);
			Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.WinStagesInARow, false);
			Achievements.IncrementWinLevelsStreak();
			AchievementsManager.CheckWinLevelsAchievement();
		}

		if(EventWinGame != null)
		{
			EventWinGame();
		}
		starsInfo.GetComponent<Animator>().SetTrigger(STARS_SCORE_ANIM);
		if(SavedGameProgress.instance.maxUnlockedLevel == 60)
        {
			NotificationSystem.ScheduleLastLevelWonEvent();
        }
	}

	/// <summary>
	/// The multiplier is 1 + AccuracyRatio / 2. For a ratio of 0.8 it is 1.4, so 100 earned becomes
	/// 140, and 140 minus paidMoney is credited.
	/// </summary>
	private void AddMoneyAndExperience() {
		float earnedMoneyMultiplier = (1 + AccuracyManager.instance.AccuracyRatio / 2);
		earnedMoney = (int) (earnedMoney * earnedMoneyMultiplier);
		MoneyManager.AddMoney(earnedMoney - paidMoney);
		float earnedBandExp = GamePrefs.CalculateWinExperience();
		bandExperienceInstance.SetBandExp(earnedBandExp);
		uiManager.WinGameUI(countEnemyDie,
							earnedMoney,
							earnedBandExp);
	}

	/// <summary>
	/// The tutorial steps are chosen by unlock level: levels 1, 3 and 4 guide to the next level,
	/// and levels 0, 2 and 5 guide to the map.
	/// </summary>
	private void SetupTutorialButtons()
	{
		int level = SavedGameProgress.instance.maxUnlockedLevel;
		if (level == 1 || level == 3 || level == 4) {
			blockingPanel.SetActive(true);
			nextLevelMovingArrow.SetActive(true);
			SetButtonOnCanvasGroup(winNextLevelButton, true);
			SetButtonOnCanvasGroup(winReplayButton, false);
			SetButtonOnCanvasGroup(winMenuButton, false);
		}
		if (level == 0 || level == 2 || level == 5) {
			blockingPanel.SetActive(true);
			goToMapMovingArrow.SetActive(true);
			SetButtonOnCanvasGroup(winNextLevelButton, false);
			SetButtonOnCanvasGroup(winReplayButton, false);
			SetButtonOnCanvasGroup(winMenuButton, true);
		}
	}

	/// <summary>
	/// Unlocks only when the level just won is the highest unlocked one; replaying an earlier level
	/// changes nothing.
	/// </summary>
	private void TryToUnlockNextLevel()
	{
		int unlockedLevel = SavedGameProgress.instance.maxUnlockedLevel;

		if(Data.instance.CurrentPlayedLevel == unlockedLevel)
		{
			SavedGameProgress.instance.maxUnlockedLevel++;
		}
		PlayerProgress.SaveGameProgress();
	}

	/// <summary>
	/// Clears the tour-finished flag when the new unlock level leaves a remainder of 1 against
	/// LEVELS_ON_MAP.
	/// </summary>
	private void SetIsTourFinishNotificationShown()
	{
		if (SavedGameProgress.instance.maxUnlockedLevel % GameSetting.LEVELS_ON_MAP == 1) {
			SavedGameProgress.instance.isTourFinishedNotificationShown = false;
			PlayerProgress.SaveGameProgress();
		}
	}

	/// <summary>
	/// Every win gives one diamond. A three-star win also counts toward no-damage achievements, and
	/// it pays the finish bonus only if this level had no three-star record before.
	/// </summary>
	private void RateGame() {
		claimedStars = ClaimStars();
		MoneyManager.AddDiamonds(1);
		uiManager.UpdateBonusDiamonds(1);
		if(claimedStars == 3) {
			if(!HasThreeStars()) {
				MoneyManager.BonusFinishLevel();
			}
			Achievements.IncrementNoDestroyedStageWins();
			AchievementsManager.CheckNoDestroyedStageAchievement();
		}
		GiveStars(claimedStars);
	}

	/// <summary>
	/// Compares current stage health with the saved starting health. With a start of 300, health
	/// 300 gives 3 stars, 100 gives 2 (100 &gt;= 99.99), and 90 gives 1.
	/// </summary>
	private int ClaimStars() {
		float stageHealthNow = stage.HealthActual;
		float stageHealthOnStart = SavedFactors.instance.sceneHealth;

		if(stageHealthNow == stageHealthOnStart) {
			return 3;
		}

		if(stageHealthNow >= stageHealthOnStart * 0.33333334f) {
			return 2;
		}

		if(stageHealthNow < stageHealthOnStart * 0.33333334f) {
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// Guards the index so a level beyond the list reads as having no three-star record.
	/// </summary>
	private bool HasThreeStars() {
		if(SavedGameProgress.instance.starsUnlockedOnLevels.Count - 1 >= Data.instance.CurrentPlayedLevel) {
			return SavedGameProgress.instance.starsUnlockedOnLevels[Data.instance.CurrentPlayedLevel] >= 3;
		}

		return false;
	}

	/// <summary>
	/// Keeps the best star count per level; a lower result shows in the UI but is not stored.
	/// </summary>
	private void GiveStars(int amount) {
		uiManager.UpdateStars(amount);

		if(SavedGameProgress.instance.starsUnlockedOnLevels[Data.instance.CurrentPlayedLevel] < amount) {
			SavedGameProgress.instance.starsUnlockedOnLevels[Data.instance.CurrentPlayedLevel] = amount;
		}
		PlayerProgress.SaveGameProgress();
	}

	/// <summary>
	/// Sets isLevelAlreadyContinued so CanContinueLevel turns false, and restores half of the
	/// stage's starting health, matching the 0.5 slider refill.
	/// </summary>
	public void GameResumed() {
		uiManager.FadeOutGameOverPanel();
		UnPauseGame();
		pauseButton.interactable = true;
		isLevelAlreadyContinued = true;
		stage.HealthActual = stage.StageHealthAtStart / 2;
		uiManager.RefillHealthSlider(.5f);
	}
}
