using System.Collections.Generic;
using System.Linq;
using Contracts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// What the GamePlay tests share: a level started after the menu's first start, with the host's waves or the
// ones a test hands to Data as the map would, and the player's finger, the animations' ends and the
// physics' triggers done by hand.
public abstract class GamePlayTest : GameTest
{
    protected static GameObject Bunny => Scenes.LevelWaves(1)[0].Prefab;
    protected static GameObject Clown => Scenes.LevelWaves(1)[1].Prefab;

    protected GamePlayTest()
    {
        Random.InitState(1);
    }

    // Level 1, past its countdown; what the player has bought or saved before is set after the menu's start.
    protected static void Play(params EnemyInformation[] waves) => Play(() => { }, waves);

    protected static void Play(System.Action saved, params EnemyInformation[] waves)
    {
        Load("MainMenu");
        saved();
        if (waves.Length > 0)
        {
            Data.instance.Waves = waves.ToList();
            Data.instance.CurrentPlayedLevel = 1;
        }
        Load("GamePlay", 4.6f);
    }

    protected static EnemyInformation Event(GameObject prefab)
    {
        var wave = Scenes.Wave(prefab, 1, 5);
        EngineHost.SetField(wave, "Type", EnemyInformation.WaveType.Event);
        return wave;
    }

    // A prefab kept across scenes, as level data is.
    protected static GameObject Asset<T>(string name) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        Object.DontDestroyOnLoad(go);
        go.AddComponent<T>();
        return go;
    }

    protected static List<GameObject> Spawn(GameObject prefab, int count = 1) => EnemiesManager.instance.SpawnEnemies(prefab, count);

    protected static GameManager Game => GameSetting.referenceGameManager;
    protected static Stage Stage => GameSetting.referenceStage;

    // A touch on the button wired to that handler, refused while it is hidden or not interactable.
    protected static bool Press(string handler)
    {
        var wired = Scenes.ButtonsFor(handler).FirstOrDefault(w => w.button.gameObject.activeInHierarchy && w.button.interactable);
        if (wired.button == null) return false;
        wired.target.GetType().GetMethod(handler.Substring(handler.IndexOf('.') + 1)).Invoke(wired.target, null);
        EngineHost.Frame();
        return true;
    }

    protected static void Touch(GameObject enemy, Component other) => enemy.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    protected static void Touch(GameObject enemy, string trigger) => Touch(enemy, GameObject.Find(trigger).transform);

    // Beaten: the hit that kills, then the end of the death animation.
    protected static void Kill(GameObject enemy)
    {
        enemy.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1000);
        enemy.GetComponent<Animator>().ExitState<EnemyDie>();
    }

    protected static float Health(GameObject enemy) => enemy.GetComponent<EnemyHealth>().CurrentHealthPoints;

    protected static bool Flag(GameObject enemy, EnemyAIBase.Modifiers flag) => enemy.GetComponent<EnemyAIBase>().GetAIFlag(flag);

    protected static List<T> Active<T>() where T : Component
        => Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToList();

    protected static void Goals(params GoalType[] types)
        => ContractsManager.instance.currentGoals = types.Select(t => new Goal(t, 100)).ToArray();

    protected static int Done(GoalType type) => ContractsManager.instance.currentGoals.First(g => g.type == type).fullfilled;

    // A finger on the screen point over a world point (the camera looks at 0,0 and is 10 high), or lifted.
    protected static Vector3 ScreenPoint(float x, float y) => new Vector3((x * 1080 / 10f / 1920 + 0.5f) * 1920, (y / 10f + 0.5f) * 1080);

    protected static void Finger(float x, float y)
    {
        Input.SetMousePosition(ScreenPoint(x, y));
        Input.SetMouseButton(0, true);
        Input.SetTouches(new UnityEngine.Touch(0, TouchPhase.Began, ScreenPoint(x, y)));
    }

    protected static void Lift()
    {
        Input.SetMouseButton(0, false);
        Input.SetTouches();
    }
}

// The GamePlay jobs J24, J25, J27 to J31, run in the scene the host builds; then the rules they rest on.
public class GamePlayTests : GamePlayTest
{
    [Fact]
    public void J24_LevelSetsUpCountsDownAndSpawnsItsWavesFromThePool()
    {
        Load("MainMenu");
        Load("GamePlay", 1f);
        var countdown = GameObject.Find("CountToStart");

        Assert.True(GameObject.Find("Guitarist").activeSelf);
        Assert.False(Scenes.FindAny("Drummer").activeSelf);
        Assert.Equal(30, Stage.HealthActual);
        Assert.Equal("1", GameObject.Find("LevelNumber").GetComponent<Text>().text);
        Assert.Equal(0, Time.timeScale);
        Assert.True(countdown.activeSelf);
        var bunnies = EnemiesManager.instance.ActiveEnemies.ToList();
        Assert.Equal(3, bunnies.Count);
        Assert.All(bunnies, b => Assert.Equal("Pool", b.transform.parent.parent.name));
        Assert.Equal(3, bunnies.Select(b => b.transform.position.y).Distinct().Count());
        Assert.All(bunnies, b => Assert.Equal(9.5f, b.transform.position.x, 1));

        EngineHost.Run(3.6f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(countdown.activeSelf);
        Kill(bunnies[0]);
        EngineHost.Run(1f);
        Assert.True(bunnies[1].transform.position.x < 9.5f);
        Assert.Equal(1, Game.CountEnemyDie);
        Assert.Equal(0.2f, EngineHost.Get<Image>(GameSetting.referenceUIManager, "maxWaveProgressBarImage").fillAmount, 1);

        EngineHost.Run(15f);
        Assert.Equal(1, EnemiesManager.instance.CurrentWaveIndex);
        Assert.Equal(2, EnemiesManager.instance.ActiveEnemies.Count(e => e.name.StartsWith("Clown")));
    }

    [Fact]
    public void J24_MoreEnemiesThanSpawnPointsShareThemInTurn()
    {
        Load("MainMenu");
        Data.instance.Waves = new List<EnemyInformation> { Scenes.Wave(Bunny, 6, 30) };
        Load("GamePlay");

        var rows = EnemiesManager.instance.ActiveEnemies.GroupBy(e => Mathf.Round(e.transform.position.y * 2)).Select(g => g.Count()).ToList();
        Assert.Equal(4, rows.Count);
        Assert.Equal(6, rows.Sum());
    }

    [Fact]
    public void J25_HeldFingerShootsNotesThatHitAndCountForAccuracy()
    {
        Play(() => SavedFactors.instance.criticalChance = 0);
        var bunny = EnemiesManager.instance.ActiveEnemies[0];

        Finger(bunny.transform.position.x, bunny.transform.position.y);
        EngineHost.Run(0.1f);
        var note = Active<Projectile>().Single();
        Assert.Equal(1, AccuracyManager.instance.NotesFired);
        Assert.True(note.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.True(GameObject.Find("Guitarist").GetComponent<Animator>().GetBool("attack"));
        EngineHost.Run(1f);
        Assert.Equal(2, AccuracyManager.instance.NotesFired);

        Touch(note.gameObject, bunny.transform);
        Assert.Equal(4 - 2, Health(bunny));
        Assert.Equal(1, AccuracyManager.instance.NotesHit);
        Assert.Equal(0.5f, AccuracyManager.instance.AccuracyRatio);
        Lift();
        EngineHost.Run(1f);
        Assert.Equal(2, AccuracyManager.instance.NotesFired);
        Assert.True(GameObject.Find("Guitarist").GetComponent<Animator>().GetBool("idle"));
    }

    [Fact]
    public void J25_CriticalHitDoublesTheDamageAndShowsItsMark()
    {
        Play(() => SavedFactors.instance.criticalChance = 10000, Scenes.Wave(Clown, 1, 30));
        var clown = EnemiesManager.instance.ActiveEnemies[0];

        Finger(0, 0);
        EngineHost.Frame();
        Touch(Active<Projectile>().Single().gameObject, clown.transform);

        Assert.Equal(6 - 4, Health(clown));
        Assert.Single(Object.FindObjectsOfType<CriticalHit>());
        EngineHost.Run(1f);
        Assert.Empty(Object.FindObjectsOfType<CriticalHit>());
    }

    [Fact]
    public void J25_NoteThatLeavesTheFieldIsPutAwayAsAMiss()
    {
        Play();
        Finger(0, 4);
        EngineHost.Frame();
        Lift();
        var note = Active<Projectile>().Single();

        note.SendMessage("OnTriggerExit2D", GameObject.Find("Background").GetComponent<Collider2D>());

        Assert.False(note.gameObject.activeSelf);
        Assert.Equal(0, AccuracyManager.instance.AccuracyRatio);
    }

    [Fact]
    public void J31_StageTakesHitsShowsDamageEndsTheGameAndContinuesOnceAtHalfHealth()
    {
        Play(Scenes.Wave(Bunny, 10, 60));
        var enemies = EnemiesManager.instance.ActiveEnemies.ToList();
        foreach (var enemy in enemies.Skip(1)) Kill(enemy);
        var last = enemies[0];
        var leftSpeaker = Stage.transform.Find("SpeakerLeft").GetComponent<SpriteRenderer>();

        Touch(last, Stage);
        EngineHost.Run(10.5f);
        Assert.InRange(Stage.HealthActual, 15, 20);
        Assert.Equal("spriteHometownStageElementsDestruction1", leftSpeaker.sprite.name);
        for (int i = 0; i < 30 && Time.timeScale > 0; i++) EngineHost.Run(1f);

        Assert.True(Stage.HealthActual <= 0);
        Assert.Equal(0, Time.timeScale);
        EngineHost.Run(1f);
        Assert.Equal(1, GameObject.Find("GameOverTable").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("ENEMIES KILLED: 9", GameObject.Find("enemiesKilledText").GetComponent<Text>().text);
        Assert.Equal("MONEY EARNED: 45", GameObject.Find("moneyGainedText").GetComponent<Text>().text);
        Assert.Equal(2500 + 45, MoneyManager.GetCurrentMoney());

        Assert.True(Press("GameManager.GameResumed"));
        Assert.Equal(15, Stage.HealthActual);
        Assert.Equal(1, Time.timeScale);
        for (int i = 0; i < 30 && Time.timeScale > 0; i++) EngineHost.Run(1f);
        Assert.False(Press("GameManager.GameResumed"));
    }

    [Fact]
    public void J31_NoContinueWhileMoreThanATenthOfTheEnemiesAreLeft()
    {
        Play();
        Stage.TakeHitFromAnEnemy(30);

        Assert.Equal(0, Time.timeScale);
        Assert.Equal("ENEMIES LEFT: 5", GameObject.Find("enemiesLeftText").GetComponent<Text>().text);
        Assert.False(Press("GameManager.GameResumed"));
    }

    [Fact]
    public void J31_ArmouredBarriersTakeTheHitsUntilTheyBreak()
    {
        Play(() => SavedFactors.instance.barriersArmor = 10, Scenes.Wave(Clown, 1, 60));
        var barriers = Object.FindObjectOfType<Barriers>();
        var clown = EnemiesManager.instance.ActiveEnemies[0];

        Assert.True(barriers.gameObject.activeSelf);
        Touch(clown, barriers);
        EngineHost.Run(6.5f);
        Assert.Equal("levelOfDestroySprites1", barriers.GetComponent<SpriteRenderer>().sprite.name);
        EngineHost.Run(5f);

        Assert.Equal("levelOfDestroySprites2", barriers.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal(new Vector2(-100, -100), barriers.GetComponent<BoxCollider2D>().offset);
        Assert.Equal(30, Stage.HealthActual);
    }
}
