/*
 * Runs the enemy waves of a level and places spawned enemies at spawn points. Awake registers the
 * singleton and calls StartGame, which loads the wave list from Data, builds the wave-type handler
 * table and starts a coroutine. The coroutine calls the matching handler for each wave, waits that
 * wave's delay, then advances CurrentWaveIndex. Handlers read the current wave through that shared
 * index. Spawned enemies come from Pool, are tracked in ActiveEnemies and get spawn points that
 * are not reused until every point has been taken once.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemiesManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so other objects can reach it only after this component has woken.
	/// </summary>
	public static EnemiesManager instance;

	[SerializeField]
	private List<Transform> spawnPoints;

	/// <summary>
	/// Taken from Data.instance.Waves and read by index through CurrentWaveIndex; it stays null if
	/// Data has no waves.
	/// </summary>
	private List<EnemyInformation> waves;
	private int wavesCount;
	/// <summary>
	/// Indices already handed out by UniqueSpawnIndex in the current cycle; it persists across
	/// waves and is cleared only when every spawn point is taken.
	/// </summary>
	private List<int> busySpawnPoints = new List<int>();
	private Coroutine spawningCoroutine;
	public int SurvivalWaveCounter { get; private set; }


	/// <summary>
	/// Built by InitWavesDictionary; only Mobs, Boss and Event have handlers, so any other wave
	/// type would make the lookup in StartSpawningWaves throw.
	/// </summary>
	public Dictionary<EnemyInformation.WaveType, Action> waveSpawn;

	public EnemiesManager()
	{
		SurvivalWaveCounter = 0;
		ActiveEnemies = new List<GameObject>();
		CurrentWaveIndex = 0;
	}

	/// <summary>
	/// Returns the first tracked enemy that is non-null, active in the hierarchy and has a living
	/// EnemyCore, or null if none qualifies.
	/// </summary>
	public GameObject FindActiveEnemy()
	{
		foreach(var enemy in ActiveEnemies)
		{
			if (enemy != null && enemy.activeInHierarchy)
			{
				EnemyCore enemyCore = enemy.GetComponent<EnemyCore>();

				if (enemyCore == null || !enemyCore.IsAlive())
				{
					continue;
				}

				return enemy;
			}
		}

		return null;

	}

    public int CurrentWaveIndex { get; private set; }
	public int AllEnemiesCount { get; private set; }
	public List<GameObject> ActiveEnemies { get; private set; }
	public List<Transform> SpawnPoints {
		get { return spawnPoints; }
	}

	private GameUIManager gameUIManager;
	private GameUIController gameUIController;

	private void Awake() {
		instance = this;
		gameUIManager = FindObjectOfType<GameUIManager>();
		gameUIController = FindObjectOfType<GameUIController>();
		StartGame();
	}

	/// <summary>
	/// When Data has no waves, no coroutine starts; the tutorial root (the TutorialManager's
	/// parent) is hidden and a warning is logged.
	/// </summary>
	private void StartGame() {
		if(SetupWaveInformations()) {
			InitWavesDictionary();
			spawningCoroutine = StartCoroutine(StartSpawningWaves());
		} else {
			if (FindObjectOfType<TutorialManager>())
			{
				FindObjectOfType<TutorialManager>().transform.parent.gameObject.SetActive(false);
			}
			Debug.LogWarning("Wave not set!");
		}
	}

	private bool SetupWaveInformations() {
		waves = Data.instance.Waves;

		if(waves == null) {
			return false;
		}

		wavesCount = waves.Count;
		AllEnemiesCount = CountEnemiesOnLevel();

		return true;
	}

	/// <summary>
	/// A survival level reports int.MaxValue, so a kill counter compared against this total never
	/// reaches it.
	/// </summary>
	private int CountEnemiesOnLevel() {

		if (Data.instance.SurvivalLevel) {
			return int.MaxValue;
		}

		int count = 0;
		foreach(EnemyInformation wave in waves) {
			count += GetEnemiesCountOnWave(wave);
		}

		return count;
	}

	/// <summary>
	/// Event waves take their count from the GameEvent on the prefab; other waves use their own
	/// EnemiesInWaveCount.
	/// </summary>
	private int GetEnemiesCountOnWave(EnemyInformation wave) {
		if(wave.type == EnemyInformation.WaveType.Event) {
			return wave.Prefab.GetComponent<GameEvent>().GetEnemiesCount();
		} else {
			return wave.EnemiesInWaveCount;
		}
	}

	/// <summary>
	/// For each wave, non-event waves first update the UI head icon from the prefab's EnemyCore,
	/// then the handler spawns the wave.
	/// </summary>
	private IEnumerator StartSpawningWaves() {
		while(CurrentWaveIndex < wavesCount) {
			EnemyInformation.WaveType currentType = waves[CurrentWaveIndex].type;

			if(currentType != EnemyInformation.WaveType.Event) {
				gameUIManager.EnemiesHeadsChange(waves[CurrentWaveIndex].Prefab.GetComponent<EnemyCore>()._HeadSprite);
			}
			
			waveSpawn[currentType].Invoke();

			// The index moves on only after the delay, because the handler and the TimeToNextWave
			// lookup both read the current wave through CurrentWaveIndex.
			yield return new WaitForSeconds(waves[CurrentWaveIndex].TimeToNextWave);
			CurrentWaveIndex++;
		}

		if (Data.instance.SurvivalLevel)
		{
			PrepareNextWaveSurvival();
		}
	}
	
	/// <summary>
	/// Restarts the wave cycle for survival: shuffles the waves, bumps and shows the counter, then
	/// calls StartGame again, which starts a fresh coroutine.
	/// </summary>
	private void PrepareNextWaveSurvival()
	{
		CurrentWaveIndex = 0;
		waves.Shuffle();
		SurvivalWaveCounter++;
		gameUIController.UpdateWaveCounter(SurvivalWaveCounter);
		StartGame();
	}

	public void StopSpawningWaves() {
		if (spawningCoroutine != null) {
			StopCoroutine(spawningCoroutine);
		}
	}

	/// <summary>
	/// Stops the running coroutine and moves CurrentWaveIndex forward by wavesToRewind before
	/// restarting. The restarted loop spawns the wave at the new index immediately. With index 3
	/// and the default of 1, wave 4 spawns at once.
	/// </summary>
	public void RewindCurrentWave(uint wavesToRewind = 1) {
		StopSpawningWaves();
		CurrentWaveIndex += (int)wavesToRewind;
		spawningCoroutine = StartCoroutine(StartSpawningWaves());
	}

	private void InitWavesDictionary() {
		waveSpawn = new Dictionary<EnemyInformation.WaveType, Action>() {
			{ EnemyInformation.WaveType.Mobs,		SpawnSimpleWave 	},
			{ EnemyInformation.WaveType.Boss,		SpawnSimpleWave 	},
			{ EnemyInformation.WaveType.Event,		SpawnEvent			}
		};
	}

	/// <summary>
	/// With a prefab already in the pool, instances are drawn, activated and tracked one by one;
	/// otherwise the prefab is registered with the wave's count and the returned list is activated
	/// and tracked as a whole.
	/// </summary>
	private void SpawnSimpleWave() {
		GameObject enemyPrefab = waves[CurrentWaveIndex].Prefab;
		List<GameObject> enemiesInWave;

		if(Pool.instance.ContainsType(enemyPrefab)) {
			enemiesInWave = new List<GameObject>();
			for(int i = 0; i < waves[CurrentWaveIndex].EnemiesInWaveCount; i++) {
				enemiesInWave.Add(Pool.instance.DrawObjectInstanceFromPool(enemyPrefab));
				enemiesInWave[i].SetActive(true);
				ActiveEnemies.Add(enemiesInWave[i]);
			}
		} else {
			enemiesInWave = Pool.instance.RegisterObjectPrefab(enemyPrefab, waves[CurrentWaveIndex].EnemiesInWaveCount);
			for(int i = 0; i < enemiesInWave.Count; i++) {
				enemiesInWave[i].SetActive(true);
			}
			ActiveEnemies.AddRange(enemiesInWave);
		}

		SetEnemiesPositions(enemiesInWave);
	}

	private void SpawnEvent() {
		GameEvent gameEvent = waves[CurrentWaveIndex].Prefab.GetComponent<GameEvent>();
		
		if(gameEvent.CanBeTriggered()) {
			gameEvent.TriggerEvent();
		}
	}


    /// <summary>
    /// Uses the same pooling and placement as SpawnSimpleWave, but for any prefab and count, and
    /// returns the spawned list.
    /// </summary>
    public List<GameObject> SpawnEnemies(GameObject enemyPrefab, int count)
    {
        List<GameObject> enemiesInWave;

        if (Pool.instance.ContainsType(enemyPrefab))
        {
            enemiesInWave = new List<GameObject>();
            for (int i = 0; i < count; i++)
            {
                enemiesInWave.Add(Pool.instance.DrawObjectInstanceFromPool(enemyPrefab));
                enemiesInWave[i].SetActive(true);
                ActiveEnemies.Add(enemiesInWave[i]);
            }
        }
        else
        {
            enemiesInWave = Pool.instance.RegisterObjectPrefab(enemyPrefab, count);
            for (int i = 0; i < enemiesInWave.Count; i++)
            {
                enemiesInWave[i].SetActive(true);
            }
            ActiveEnemies.AddRange(enemiesInWave);
        }

        SetEnemiesPositions(enemiesInWave);
        return enemiesInWave;
    }

    private void SetEnemiesPositions(List<GameObject> enemiesInWave) {
		foreach(GameObject enemy in enemiesInWave) {
			SetupEnemy(enemy);
		}
	}

	private void SetupEnemy(GameObject enemy) {
		int uniqueIndex = UniqueSpawnIndex();
		enemy.transform.position = GetSpawnPointPosition(uniqueIndex);
	}

	private Vector3 GetSpawnPointPosition(int uniqueIndex) {
		return spawnPoints[uniqueIndex].position;
	}

	/// <summary>
	/// Picks random indices until it finds one not yet used. With 4 points and all 4 busy, the list
	/// is cleared first, so any of 0–3 can be picked.
	/// </summary>
	private int UniqueSpawnIndex() {
		if(busySpawnPoints.Count == spawnPoints.Count) {
			busySpawnPoints.Clear();
		}
		
		int spawnIndex = UnityEngine.Random.Range(0, spawnPoints.Count);
		while(true) {
			if(busySpawnPoints.Contains(spawnIndex)) {
				spawnIndex = UnityEngine.Random.Range(0, spawnPoints.Count);
			} else {
				busySpawnPoints.Add(spawnIndex);
				break;
			}
		}
		 
		return spawnIndex;
	}

	/// <summary>
	/// Only stops tracking the enemy; the GameObject's active state is left as is.
	/// </summary>
	public void DeactivateEnemy(GameObject enemy) {
		ActiveEnemies.Remove(enemy);
	}
}
