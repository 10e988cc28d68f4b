/*
 * Checks the GamePlay scene's rules one by one: level setup and waves, note shooting and accuracy,
 * stage damage and the continue, events and bosses, the band members' specials, tap skills and
 * drag skills. GamePlayTest resets the enemies' static lists and the random seed for each test;
 * its Play loads the menu, applies the caller's save changes, optionally hands waves to Data as
 * level 1 and loads GamePlay past the countdown. Its helpers make the input and engine callbacks a
 * test needs: Press finds a pressable button by its handler, Touch sends trigger messages, Kill
 * and EndState end animator states, Finger and Lift set mouse and touch input. RunWithContacts
 * steps frames and delivers physics contacts, for tests where objects must meet on their own.
 */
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
    /// <summary>
    /// Prefabs looked up by kind name, used for waves and for extra spawns.
    /// </summary>
    protected static GameObject Bunny => Scenes.EnemyKind("Bunny");
    protected static GameObject Clown => Scenes.EnemyKind("Clown");

    // The enemies' shared lists and counts start empty, as in a new process (a world reset runs no OnDisable).
    protected GamePlayTest()
    {
        // A fixed seed gives every test the same random sequence, so rolls such as spawn rows
        // repeat from run to run.
        Random.InitState(1);
        EnemyHeartEffect.ActiveFemales.Clear();
        EnemyConstraintsAndRepelling.others.Clear();
        EnemyWhoScares.batsCounter = EnemyWhoScares.beesCounter = 0;
    }

    // Level 1, past its countdown; what the player has bought or saved before is set after the menu's start.
    protected static void Play(params EnemyInformation[] waves) => Play(() => { }, waves);

    /// <summary>
    /// saved runs after MainMenu's first start, so its changes land on the save objects the level
    /// will read. With no waves, Data keeps the host's default waves and level.
    /// </summary>
    protected static void Play(System.Action saved, params EnemyInformation[] waves)
    {
        Load("MainMenu");
        saved();
        if (waves.Length > 0)
        {
            Data.instance.Waves = waves.ToList();
            Data.instance.CurrentPlayedLevel = 1;
        }
        // 4.6 s is the 1 s plus 3.6 s that J24 needs for timeScale to reach 1, so the tests start
        // with the countdown over.
        Load("GamePlay", 4.6f);
    }

    /// <summary>
    /// An event wave of the named kind with one enemy, as the police and tramp tests use it.
    /// </summary>
    protected static EnemyInformation Event(string name) => Scenes.Wave(Scenes.EnemyKind(name), 1, 5, EnemyInformation.WaveType.Event);

    /// <summary>
    /// Extra enemies taken from EnemiesManager's pool; the spawned objects are returned.
    /// </summary>
    protected static List<GameObject> Spawn(GameObject prefab, int count = 1) => EnemiesManager.instance.SpawnEnemies(prefab, count);

    protected static GameManager Game => GameSetting.referenceGameManager;
    protected static Stage Stage => GameSetting.referenceStage;

    // A touch on the button wired to that handler, refused while it is hidden, not interactable or blocked.
    protected static bool Press(string handler)
    {
        // Takes the first button wired to the handler that Scenes.Pressable accepts; if there is
        // none, the default tuple has a null button and the touch is refused with false.
        var wired = Scenes.ButtonsFor(handler).FirstOrDefault(w => Scenes.Pressable(w.button));
        if (wired.button == null) return false;
        // Handler names take the form "Type.Method"; the part after the first dot is looked up on
        // the target's type and invoked without arguments, so "GameManager.GameResumed" calls
        // GameResumed. One frame then runs so the press takes effect.
        wired.target.GetType().GetMethod(handler.Substring(handler.IndexOf('.') + 1)).Invoke(wired.target, null);
        EngineHost.Frame();
        return true;
    }

    /// <summary>
    /// SendMessage calls OnTriggerEnter2D on every script of the enemy with other's Collider2D, as
    /// one trigger contact would.
    /// </summary>
    protected static void Touch(GameObject enemy, Component other) => enemy.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    /// <summary>
    /// trigger names a scene object found with GameObject.Find; its transform supplies the
    /// collider.
    /// </summary>
    protected static void Touch(GameObject enemy, string trigger) => Touch(enemy, GameObject.Find(trigger).transform);

    // Beaten: the hit that kills, then the end of the death animation.
    protected static void Kill(GameObject enemy)
    {
        enemy.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1000);
        // Unlike the end tests' Kill, this one ends the death state without checking for the "die"
        // trigger.
        enemy.GetComponent<Animator>().ExitState<EnemyDie>();
    }

    // The end of one of an animator's states: its behaviours of that kind set to that action.
    protected static void EndState<T>(GameObject go, System.Enum action) where T : StateMachineBehaviour
    {
        var animator = go.GetComponent<Animator>();
        // Every instance field of T, public or not, is compared with the action, so the field that
        // holds a behaviour's kind need not be known by name.
        var fields = typeof(T).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        foreach (var b in animator.GetBehaviours<T>().Where(b => fields.Any(f => action.Equals(f.GetValue(b)))))
            b.OnStateExit(animator, default(AnimatorStateInfo), 0);
    }

    protected static void SetField(object target, string field, object value) => EngineHost.SetField(target, field, value);

    // Frames as the host runs them: the physics' and animators' messages delivered after each.
    protected static void RunWithContacts(float seconds)
    {
        // One frame per 0.02 s, so RunWithContacts(1f) runs 50 frames; Contacts.Deliver after each
        // frame passes on that frame's contacts.
        for (int i = 0; i < seconds / 0.02f; i++)
        {
            EngineHost.Frame();
            Contacts.Deliver();
        }
    }

    protected static float Health(GameObject enemy) => enemy.GetComponent<EnemyHealth>().CurrentHealthPoints;

    /// <summary>
    /// Reads one of the AI's modifier flags, such as StunnedByDrummer or CaughtInBubble.
    /// </summary>
    protected static bool Flag(GameObject enemy, EnemyAIBase.Modifiers flag) => enemy.GetComponent<EnemyAIBase>().GetAIFlag(flag);

    /// <summary>
    /// Only components on active objects count, because pooled objects stay in the scene when put
    /// away, as the missed note of J25 shows.
    /// </summary>
    protected static List<T> Active<T>() where T : Component
        => Object.FindObjectsOfType<T>().Where(c => c.gameObject.activeInHierarchy).ToList();

    /// <summary>
    /// Each goal gets a target of 100, so a single event leaves it unfinished and Done can read its
    /// count.
    /// </summary>
    protected static void Goals(params GoalType[] types)
        => ContractsManager.instance.currentGoals = types.Select(t => new Goal(t, 100)).ToArray();

    /// <summary>
    /// Takes the first goal of that type; First throws if Goals set none.
    /// </summary>
    protected static int Done(GoalType type) => ContractsManager.instance.currentGoals.First(g => g.type == type).fullfilled;

    // A finger on the screen point over a world point (the camera looks at 0,0 and is 10 high), or lifted.
    protected static Vector3 ScreenPoint(float x, float y) => new Vector3((x * 1080 / 10f / 1920 + 0.5f) * 1920, (y / 10f + 0.5f) * 1080);

    /// <summary>
    /// With a view 10 units high over 1080 pixels, one unit is 108 pixels: world (0,0) gives screen
    /// (960,540), (5,0) gives (1500,540), and (0,5) the top edge at y 1080. Finger sets the mouse
    /// position, button 0 and one touch in the Began phase at the same point, so either input path
    /// sees it.
    /// </summary>
    protected static void Finger(float x, float y)
    {
        Input.SetMousePosition(ScreenPoint(x, y));
        Input.SetMouseButton(0, true);
        Input.SetTouches(new UnityEngine.Touch(0, TouchPhase.Began, ScreenPoint(x, y)));
    }

    protected static void Lift()
    {
        // Lift releases button 0 and clears every touch.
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
        // The host's default level is loaded for 1 s, so the countdown still holds time at 0.
        Load("MainMenu");
        Load("GamePlay", 1f);
        var countdown = GameObject.Find("CountToStart");

        Assert.True(GameObject.Find("Guitarist").activeSelf);
        Assert.False(Scenes.FindAny("Drummer").activeSelf);
        Assert.Equal(30, Stage.HealthActual);
        Assert.Equal("1", GameObject.Find("LevelNumber").GetComponent<Text>().text);
        Assert.Equal(0, Time.timeScale);
        Assert.True(countdown.activeSelf);
        // Both bunnies come out of the pool (their parent's parent is named Pool), stand on the
        // spawn line at x 9.5 and take different rows.
        var bunnies = EnemiesManager.instance.ActiveEnemies.ToList();
        Assert.Equal(2, bunnies.Count);
        Assert.All(bunnies, b => Assert.Equal("Pool", b.transform.parent.parent.name));
        Assert.Equal(2, bunnies.Select(b => b.transform.position.y).Distinct().Count());
        Assert.All(bunnies, b => Assert.Equal(9.5f, b.transform.position.x, 1));

        // 3.6 s more ends the countdown: time runs and the countdown object is off.
        EngineHost.Run(3.6f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(countdown.activeSelf);
        Kill(bunnies[0]);
        EngineHost.Run(1f);
        Assert.True(bunnies[1].transform.position.x < 9.5f);
        Assert.Equal(1, Game.CountEnemyDie);
        // One dead enemy fills the wave bar to 0.25, which matches one of the four enemies this
        // level starts with in J31.
        Assert.Equal(0.25f, EngineHost.Get<Image>(GameSetting.referenceUIManager, "maxWaveProgressBarImage").fillAmount, 2);

        // Fifteen more seconds bring the second wave (index 1), leaving three enemies active.
        EngineHost.Run(15f);
        Assert.Equal(1, EnemiesManager.instance.CurrentWaveIndex);
        Assert.Equal(3, EnemiesManager.instance.ActiveEnemies.Count);
    }

    [Fact]
    public void J24_EachAreaBringsItsOwnKindsMoreEnemiesAsItGoesOnEventsAndItsBossLast()
    {
        var levels = Enumerable.Range(0, GameSetting.NUMBER_OF_LEVELS).Select(Scenes.LevelWaves).ToList();
        // Enemies counts a level's enemies over its non-event waves; Kinds lists the distinct
        // prefab names in the 15 levels of one area, area 0 being levels 0 to 14.
        int Enemies(int level) => levels[level].Sum(w => w.type == EnemyInformation.WaveType.Event ? 0 : w.EnemiesInWaveCount);
        IEnumerable<string> Kinds(int area) => levels.Skip(15 * area).Take(15).SelectMany(l => l).Select(w => w.Prefab.name).Distinct();

        // For l from 1 to 13, level l + 1 has at least as many enemies as level l, so levels 1 to
        // 14 never shrink; level 0, the tutorial, is left out.
        Assert.All(Enumerable.Range(1, 13), l => Assert.True(Enemies(l + 1) >= Enemies(l)));
        // The first two areas share no enemy kind, and area 1 has five kinds besides its Magician
        // boss.
        Assert.Empty(Kinds(0).Intersect(Kinds(1)));
        Assert.Equal(5, Kinds(1).Count(k => k != "Magician"));
        Assert.Equal(("Magician", EnemyInformation.WaveType.Boss), (levels[GameSetting.END_LEVEL_CIRCUS].Last().Prefab.name, levels[GameSetting.END_LEVEL_CIRCUS].Last().type));
        Assert.Equal("Dracula", levels[GameSetting.END_LEVEL_CEMETERY].Last().Prefab.name);
        Assert.Contains(levels[GameSetting.END_LEVEL_CITY], w => w.type == EnemyInformation.WaveType.Event && w.Prefab.GetComponent<PoliceEvent>() != null);
        Assert.Contains(levels[4], w => w.type == EnemyInformation.WaveType.Event && w.Prefab.GetComponent<GameEventTrampController>() != null);
        Assert.True(levels[0][0].Prefab.GetComponent<TutorialEnemy>() != null);
    }

    [Fact]
    public void J24_TheButterflyFliesOffItsSpawnPointAndHidesBackThereWhenEnemiesCrowdIn()
    {
        Play();
        var butterfly = Object.FindObjectOfType<Butterfly>();
        var spawn = GameObject.Find(GameSetting.NAME_BUTTERFLY_SPAWN_POINT).transform;

        // After 3 s the butterfly is more than 1 unit from its spawn point; four extra bunnies
        // send it back within 0.2 units (0.04 squared), and touching the spawn point hides it.
        EngineHost.Run(3f);
        Assert.True((butterfly.transform.position - spawn.position).sqrMagnitude > 1);
        Spawn(Bunny, 4);
        EngineHost.Run(10f);
        Assert.True((butterfly.transform.position - spawn.position).sqrMagnitude < 0.04f);
        Touch(butterfly.gameObject, spawn);
        Assert.False(butterfly.gameObject.activeSelf);
    }

    [Fact]
    public void J36_TheCountdownCheatStartsTheLevelAtOnce()
    {
        Load("MainMenu");
        Load("GamePlay", 1f);

        // Press returns true only when a pressable button wired to the cheat exists; the press
        // alone ends the countdown.
        Assert.True(Press("Cheats.DisableCountDown"));

        Assert.Equal(1, Time.timeScale);
        Assert.False(Scenes.FindAny("CountToStart").activeSelf);
    }

    [Fact]
    public void J24_MoreEnemiesThanSpawnPointsShareThemInTurn()
    {
        Load("MainMenu");
        // One wave of six bunnies, loaded without a run time.
        Data.instance.Waves = new List<EnemyInformation> { Scenes.Wave(Bunny, 6, 30) };
        Load("GamePlay");

        // Rows are grouped by y rounded to half units; six enemies over four rows means some rows
        // hold two.
        var rows = EnemiesManager.instance.ActiveEnemies.GroupBy(e => Mathf.Round(e.transform.position.y * 2)).Select(g => g.Count()).ToList();
        Assert.Equal(4, rows.Count);
        Assert.Equal(6, rows.Sum());
    }

    [Fact]
    public void J24_TheFirstLiveEnemyIsFoundPastADyingDove()
    {
        // Two doves; the first takes a killing hit but is still in its death animation, and
        // FindActiveEnemy must skip it and return the second.
        Play(Scenes.Wave(Scenes.EnemyKind("Dove"), 2, 30));
        var enemies = EnemiesManager.instance.ActiveEnemies;
        enemies[0].GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1000);

        Assert.Same(enemies[1], EnemiesManager.instance.FindActiveEnemy());
    }

    [Fact]
    public void J25_HeldFingerShootsNotesThatHitAndCountForAccuracy()
    {
        // A critical chance of 0 keeps every hit at the base 2 damage.
        Play(() => SavedFactors.instance.criticalChance = 0);
        var bunny = EnemiesManager.instance.ActiveEnemies[0];

        // After 0.1 s of holding the finger on the bunny, exactly one note is out, counted as
        // fired and moving right.
        Finger(bunny.transform.position.x, bunny.transform.position.y);
        EngineHost.Run(0.1f);
        var note = Active<Projectile>().Single();
        Assert.Equal(1, AccuracyManager.instance.NotesFired);
        Assert.True(note.GetComponent<Rigidbody2D>().velocity.x > 0);
        // Its velocity is the same after a further 0.04 s frame, so the note flies straight at
        // constant speed.
        var velocity = note.GetComponent<Rigidbody2D>().velocity;
        EngineHost.Frame(0.04f);
        Assert.True(velocity == note.GetComponent<Rigidbody2D>().velocity);
        Assert.True(GameObject.Find("Guitarist").GetComponent<Animator>().GetBool("attack"));
        EngineHost.Run(1f);
        // One more second of holding fires a second note.
        Assert.Equal(2, AccuracyManager.instance.NotesFired);

        // The first note's hit takes the bunny from 4 to 2 health and makes 1 hit of 2 fired, a
        // ratio of 0.5.
        Touch(note.gameObject, bunny.transform);
        Assert.Equal(4 - 2, Health(bunny));
        Assert.Equal(1, AccuracyManager.instance.NotesHit);
        Assert.Equal(0.5f, AccuracyManager.instance.AccuracyRatio);
        // After lifting, no more notes are fired and the guitarist's animator goes back to idle.
        Lift();
        EngineHost.Run(1f);
        Assert.Equal(2, AccuracyManager.instance.NotesFired);
        Assert.True(GameObject.Find("Guitarist").GetComponent<Animator>().GetBool("idle"));
    }

    [Fact]
    public void J25_NotesFlyAcrossTheFieldAndHitWhatTheyReach()
    {
        Play(Scenes.Wave(Bunny, 2, 60));
        var bunny = EnemiesManager.instance.ActiveEnemies[0];
        var health = Health(bunny);

        // The finger aims 1 unit before the bunny, and contacts happen on their own; once lifted,
        // every note is gone from the field.
        Finger(bunny.transform.position.x - 1, bunny.transform.position.y);
        RunWithContacts(2f);
        Lift();
        RunWithContacts(1f);

        Assert.True(Health(bunny) < health);
        Assert.Empty(Active<Projectile>());
    }

    [Fact]
    public void J25_CriticalHitDoublesTheDamageAndShowsItsMark()
    {
        // A critical chance of 10000 makes every hit critical: the clown's 6 health loses 4, twice
        // the normal 2, and the mark is gone within a second.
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
        // A note fired at (0,4) with nothing there leaves the field, is put away inactive and
        // brings the ratio to 0.
        Play();
        Finger(0, 4);
        EngineHost.Frame();
        Lift();
        var note = Active<Projectile>().Single();

        RunWithContacts(1f);

        Assert.False(note.gameObject.activeSelf);
        Assert.Equal(0, AccuracyManager.instance.AccuracyRatio);
    }

    [Fact]
    public void J31_StageTakesHitsShowsDamageEndsTheGameAndContinuesOnceAtHalfHealth()
    {
        // Ten bunnies; nine are killed at once and the last is left to hit the stage.
        Play(Scenes.Wave(Bunny, 10, 60));
        var enemies = EnemiesManager.instance.ActiveEnemies.ToList();
        foreach (var enemy in enemies.Skip(1)) Kill(enemy);
        var last = enemies[0];
        var leftSpeaker = Stage.transform.Find("SpeakerLeft").GetComponent<SpriteRenderer>();

        // Touching the stage starts the bunny's attack; 10.5 s later health is between 15 and 20
        // and the left speaker shows its first damage sprite.
        Touch(last, Stage);
        EngineHost.Run(10.5f);
        Assert.InRange(Stage.HealthActual, 15, 20);
        Assert.Equal("spriteHometownStageElementsDestruction1", leftSpeaker.sprite.name);
        // Runs until timeScale drops to 0 or 30 s pass.
        for (int i = 0; i < 30 && Time.timeScale > 0; i++) EngineHost.Run(1f);

        Assert.True(Stage.HealthActual <= 0);
        Assert.Equal(0, Time.timeScale);
        EngineHost.Run(1f);
        Assert.Equal(1, GameObject.Find("GameOverTable").GetComponent<CanvasGroup>().alpha);
        Assert.Equal("ENEMIES KILLED: 9", GameObject.Find("enemiesKilledText").GetComponent<Text>().text);
        // Nine kills paid 45, 5 each, added to the 2500 held before.
        Assert.Equal("MONEY EARNED: 45", GameObject.Find("moneyGainedText").GetComponent<Text>().text);
        Assert.Equal(2500 + 45, MoneyManager.GetCurrentMoney());

        // The continue is offered with one of ten enemies left, within a tenth, and restores 15
        // health, half of 30.
        Assert.True(Press("GameManager.GameResumed"));
        Assert.Equal(15, Stage.HealthActual);
        Assert.Equal(1, Time.timeScale);
        for (int i = 0; i < 30 && Time.timeScale > 0; i++) EngineHost.Run(1f);
        // At the second game over the continue is refused, and money stays at 2545.
        Assert.False(Press("GameManager.GameResumed"));
        Assert.Equal(2500 + 45, MoneyManager.GetCurrentMoney());
    }

    [Fact]
    public void J31_NoContinueWhileMoreThanATenthOfTheEnemiesAreLeft()
    {
        Play();
        // 30 damage ends the game at once with all four enemies left, more than a tenth, so no
        // continue is offered.
        Stage.TakeHitFromAnEnemy(30);

        Assert.Equal(0, Time.timeScale);
        Assert.Equal("ENEMIES LEFT: 4", GameObject.Find("enemiesLeftText").GetComponent<Text>().text);
        Assert.False(Press("GameManager.GameResumed"));
    }

    [Theory]
    [InlineData("Bunny")]
    [InlineData("Juggler")]
    public void J31_EnemiesOfEveryLaneReachTheStageAndHitIt(string kind)
    {
        // Four enemies of one kind walk freely for 20 s of contacts; the stage must lose health,
        // and each bunny must be melee attacking.
        Play(Scenes.Wave(Scenes.EnemyKind(kind), 4, 60));
        var enemies = EnemiesManager.instance.ActiveEnemies.ToList();

        RunWithContacts(20f);

        Assert.True(Stage.HealthActual < 30);
        if (kind == "Bunny") Assert.All(enemies, e => Assert.True(Flag(e, EnemyAIBase.Modifiers.MeleeAttacking)));
    }

    [Fact]
    public void J31_ArmouredBarriersTakeTheHitsUntilTheyBreak()
    {
        // Barrier armour of 10 puts the barriers up; the clown hits them until the sprites reach
        // stage 2, the broken collider is moved to offset (-100,-100), and the stage keeps all 30
        // health.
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

    [Fact]
    public void J27_PoliceEventStartsFromItsWaveAndThePolicemansDeathEndsItAsTheThirdBoss()
    {
        // rateGamePanelWasShown is saved as true before the level, so the reload at the end shows
        // the police win cleared it.
        Play(() =>
        {
            Goals(GoalType.KillThirdBoss);
            SavedGameProgress.instance.rateGamePanelWasShown = true;
            PlayerProgress.SaveGameProgress();
        }, Scenes.Wave(Bunny, 1, 1), Event("PoliceEvent"));
        var police = Object.FindObjectOfType<PoliceEventController>();
        Assert.False(police.IsStarted);

        // The one-bunny first wave passes within 1.1 s, and the event wave starts the police.
        EngineHost.Run(1.1f);
        Assert.True(police.IsStarted);
        var car = Object.FindObjectOfType<PoliceCarController>().gameObject;
        // Waits up to 10 s while the car arrives.
        for (int i = 0; i < 20 && police.State == PoliceEventController.EventState.CarArriving; i++) EngineHost.Run(0.5f);
        police.SetPolicemanGettingOut();
        // The car animator's OnGetOff exit puts the policeman on his walk.
        EndState<SMBPoliceCar>(car, SMBPoliceCar.ActionType.OnGetOff);
        Assert.Equal(PoliceEventController.EventState.PolicemanWalking, police.State);
        var policeman = Object.FindObjectOfType<EnemyPolicemanController>().gameObject;
        for (int i = 0; i < 20 && police.State == PoliceEventController.EventState.PolicemanWalking; i++) EngineHost.Run(0.5f);
        Assert.Equal(PoliceEventController.EventState.PolicemanEating, police.State);

        // Killing the policeman ends the event, fades the car, counts the third boss goal, pays 50
        // and counts one death.
        Kill(policeman);
        Assert.Equal(PoliceEventController.EventState.Dead, police.State);
        Assert.NotNull(car.GetComponent<ObjectFader>());
        Assert.Equal(1, Done(GoalType.KillThirdBoss));
        Assert.Equal(50, Game.EarnedMoney);
        Assert.Equal(1, Game.CountEnemyDie);
        PlayerProgress.LoadGameProgress();
        Assert.False(SavedGameProgress.instance.rateGamePanelWasShown);
    }

    // A level of the police event alone, once its car has arrived.
    static PoliceEventController PoliceCarArrived()
    {
        // The police event is the level's only wave.
        Play(Event("PoliceEvent"));
        var police = Object.FindObjectOfType<PoliceEventController>();
        for (int i = 0; i < 20 && police.State == PoliceEventController.EventState.CarArriving; i++) EngineHost.Run(0.5f);
        return police;
    }

    [Fact]
    public void J27_PoliceCarsAttackThrowsADonut()
    {
        var police = PoliceCarArrived();

        police.SetCarThrowing();
        // 0.6 s of contacts after the throw order is enough for one donut to fly.
        RunWithContacts(0.6f);

        Assert.Single(Active<ThrowableProjectile>(), p => p.name.StartsWith("Donut"));
    }

    [Fact]
    public void J27_HooligansThePoliceBringsWhileHiddenDoNotCountTowardTheLevel()
    {
        var police = PoliceCarArrived();
        // The car backs off until Hidden (up to 10 s), then 1.3 s more let the hooligans arrive;
        // killing one pays 10 but neither adds a death nor ends the level.
        police.SetCarBackingUp();
        for (int i = 0; i < 20 && police.State != PoliceEventController.EventState.Hidden; i++) EngineHost.Run(0.5f);
        EngineHost.Run(1.3f);

        var hooligans = Active<EnemyHooliganController>();
        Assert.NotEmpty(hooligans);
        Kill(hooligans[0].gameObject);
        Assert.Equal(0, Game.CountEnemyDie);
        Assert.Equal(10, Game.EarnedMoney);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void J27_TrampEventWakesTheTrampWhoseDeathEndsItAndTheLevelDoesNotWaitForHim()
    {
        // A one-bunny wave, then the tramp event; AllEnemiesCount reads 1, so the tramp is not
        // counted. A 1-point hit while he sleeps leaves 11 health.
        Play(() => Goals(GoalType.KillTramp), Scenes.Wave(Bunny, 1, 1), Event("TrampEvent"));
        var tramp = Object.FindObjectOfType<EnemyTrampAI>();
        var trampEvent = Object.FindObjectOfType<GameEventTrampController>();
        Assert.Equal(1, EnemiesManager.instance.AllEnemiesCount);
        tramp.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1);
        Assert.Equal(11, Health(tramp.gameObject));

        EngineHost.Run(1.1f);
        Assert.True(trampEvent.IsGoingOn);
        Assert.True(tramp.GetComponent<Animator>().IsTriggerSet("wakeup"));
        // The WakeUp exit is ended by hand after the wake trigger, then the loop waits out
        // ComingUp before the next hit leaves 10.
        EndState<SMBTramp>(tramp.gameObject, SMBTramp.Type.WakeUp);
        for (int i = 0; i < 20 && tramp.trampState == EnemyTrampAI.TrampState.ComingUp; i++) EngineHost.Run(0.5f);
        tramp.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1);
        Assert.Equal(10, Health(tramp.gameObject));

        // The tramp's death ends the event, counts the goal and pays 20; the bunny's death alone
        // then wins the level with three stars.
        Kill(tramp.gameObject);
        Assert.False(trampEvent.IsGoingOn);
        Assert.Equal(1, Done(GoalType.KillTramp));
        Assert.Equal(20, Game.EarnedMoney);
        Kill(EnemiesManager.instance.ActiveEnemies.First(e => e.name.StartsWith("Bunny")));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(3, SavedGameProgress.instance.starsUnlockedOnLevels[1]);
    }

    [Fact]
    public void J27_TrampWakesWalksTheStageAndBackToHisBenchThroughHisAnimatorsStatesWhichEndsTheEvent()
    {
        Play(Scenes.Wave(Bunny, 1, 1), Event("TrampEvent"));
        var tramp = Object.FindObjectOfType<EnemyTrampAI>();

        // The loop ends once trampState passes ComingUp, which depends on the enum's order.
        for (int i = 0; i < 40 && tramp.trampState <= EnemyTrampAI.TrampState.ComingUp; i++) RunWithContacts(0.5f);

        Assert.True(tramp.trampState >= EnemyTrampAI.TrampState.Walking);
        // Walking he is scaled 0.65 wide; back asleep on his bench, 0.38, and the event is over.
        Assert.Equal(0.65f, Mathf.Abs(tramp.transform.localScale.x), 2);
        tramp.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1);
        Assert.Equal(10, Health(tramp.gameObject));

        tramp.SetReturningToEndPoint();
        // Up to 30 s of contacts for the walk back to end in Sleeping.
        for (int i = 0; i < 60 && tramp.trampState != EnemyTrampAI.TrampState.Sleeping; i++) RunWithContacts(0.5f);
        Assert.Equal(0.38f, Mathf.Abs(tramp.transform.localScale.x), 2);
        Assert.False(Object.FindObjectOfType<GameEventTrampController>().IsGoingOn);
    }

    [Fact]
    public void J27_MagicianStopsToPlayTricksAndHisDeathCountsAsTheSecondBoss()
    {
        // The Magician as a one-enemy boss wave; he must move left within a second.
        var boss = Scenes.Wave(Scenes.EnemyKind("Magician"), 1, 60, EnemyInformation.WaveType.Boss);
        Play(() => Goals(GoalType.KillSecondBoss), boss);
        var magician = EnemiesManager.instance.ActiveEnemies[0];
        var x = magician.transform.position.x;
        EngineHost.Run(1f);
        Assert.True(magician.transform.position.x < x);

        // The stop trigger puts him into UsingSkill within 0.8 s with his cards shown; ending the
        // BunnySpawn exit brings one bunny.
        Touch(magician, GameSetting.NAME_MAGICIAN_STOP_TRIGGER);
        EngineHost.Run(0.8f);
        Assert.Equal(EnemyMagicianAI.MagicianState.UsingSkill, magician.GetComponent<EnemyMagicianAI>().magicianState);
        Assert.True(magician.transform.Find("Cards").GetComponent<SpriteRenderer>().enabled);
        EndState<SMBMagicianActions>(magician, SMBMagicianActions.OnExitAction.BunnySpawn);
        Assert.Single(Active<EnemyBunnyController>());
        magician.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1);
        Assert.Equal(30, Health(magician));

        // His death counts the second boss goal and pays 50.
        Kill(magician);
        Assert.Equal(1, Done(GoalType.KillSecondBoss));
        Assert.Equal(50, Game.EarnedMoney);
    }

    [Fact]
    public void J27_DraculaTurnsIntoBatsAndFallsWhenTheyAreBeaten()
    {
        var boss = Scenes.Wave(Scenes.EnemyKind("Dracula"), 1, 60, EnemyInformation.WaveType.Boss);
        Play(() => Goals(GoalType.KillFourthBoss), boss);
        var dracula = EnemiesManager.instance.ActiveEnemies[0];
        var smog = GameObject.Find("DraculaSmog");
        Assert.True(smog.activeSelf);
        // The appear state is ended by hand so Dracula can act.
        dracula.GetComponent<Animator>().ExitState<SMBDraculaTransformAppeardEnd>();

        // Placed at (2.5,-2), he splits into three bats within a second; ending his transform
        // hides him.
        dracula.transform.position = new Vector3(2.5f, -2);
        EngineHost.Run(1f);
        var bats = Active<DraculaBatController>();
        Assert.Equal(3, bats.Count);
        dracula.GetComponent<Animator>().ExitState<SMDraculaEndTransform>();
        Assert.False(dracula.activeSelf);
        // A 1000-point hit while hidden leaves him hidden; a 1-point hit with a second argument of
        // 0.5 red-stuns a bat.
        dracula.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(1000);
        bats[0].ProjectileHitEnemy(1, 0.5f);
        Assert.True(Flag(bats[0].gameObject, EnemyAIBase.Modifiers.RedStunned));

        // He stays hidden after two bats die and comes back with the "die" trigger after the
        // third, counting the goal and the achievement; the smog is off five seconds later.
        bats[0].ProjectileHitEnemy(1000);
        bats[1].ProjectileHitEnemy(1000);
        Assert.False(dracula.activeSelf);
        bats[2].ProjectileHitEnemy(1000);
        Assert.True(dracula.activeSelf);
        Assert.True(dracula.GetComponent<Animator>().IsTriggerSet("die"));
        Assert.Equal(1, Done(GoalType.KillFourthBoss));
        Assert.Equal(1, SavedAchievements.instance.killedDracula);
        EngineHost.Run(5f);
        Assert.False(smog.activeSelf);
    }

    [Fact]
    public void J27_DraculasBatsFlyOffAndHeComesBackWithTheLastOfThem()
    {
        Play(Scenes.Wave(Scenes.EnemyKind("Dracula"), 1, 60, EnemyInformation.WaveType.Boss));
        var dracula = EnemiesManager.instance.ActiveEnemies[0];
        RunWithContacts(1.6f);
        // Here the bats act on their own: placed at (2.1,-2), he splits, and every bat flies more
        // than 0.2 units from him.
        dracula.transform.position = new Vector3(2.1f, -2);
        RunWithContacts(0.6f);
        var bats = Active<DraculaBatController>();
        Assert.Equal(3, bats.Count);
        Assert.True(dracula.activeSelf);
        Assert.All(bats, b => Assert.True((b.transform.position - dracula.transform.position).sqrMagnitude > 0.04f));

        // Runs until the first bat is gone (at most 20 s); he stays hidden while others remain,
        // and comes back once all are gone.
        for (int i = 0; i < 400 && bats.All(b => b.gameObject.activeSelf); i++) RunWithContacts(0.05f);
        Assert.Contains(bats, b => b.gameObject.activeSelf);
        Assert.False(dracula.activeSelf);
        for (int i = 0; i < 40 && bats.Any(b => b.gameObject.activeSelf); i++) RunWithContacts(0.5f);
        Assert.True(dracula.activeSelf);
    }

    static void Band(int drummer, int guitarist, int vocalist)
    {
        // Unlocks the drummer and vocalist and saves the three upgrade levels.
        var band = SavedUnlockedMusicians.instance;
        band.drummerIsUnlocked = band.vocalistIsUnlocked = true;
        band.currentUpgradeDrummer = drummer;
        band.currentUpgradeGuitarist = guitarist;
        band.currentUpgradeVocalist = vocalist;
        PlayerProgress.SaveMusicians();
    }

    [Fact]
    public void J28_DrummerShotAndBubbleVocalistSoloAndGuitaristHeartEachHaveTheirEffect()
    {
        // Upgrades 4, 4 and 3; a two-clown wave, then a bunny wave held back by its 60.
        Play(() => { Band(4, 4, 3); Goals(GoalType.StunWithDrummer); }, Scenes.Wave(Clown, 2, 0), Scenes.Wave(Bunny, 1, 60));
        var clowns = EnemiesManager.instance.ActiveEnemies.Where(e => e.name.StartsWith("Clown")).ToList();
        var bunny = EnemiesManager.instance.ActiveEnemies.Single(e => e.name.StartsWith("Bunny"));

        Finger(clowns[0].transform.position.x, clowns[0].transform.position.y);
        EngineHost.Frame();
        // At upgrade 4 the drummer's projectile is at least full size; its hit leaves the clown at
        // 2 to 2.2 health, stunned, pushed back and counted for the goal.
        Assert.True(Active<DrummerProjectile>().Single().transform.localScale.x >= 1);
        Touch(Active<DrummerProjectile>().Single().gameObject, clowns[0].transform);
        Assert.InRange(Health(clowns[0]), 2, 2.2f);
        Assert.True(Flag(clowns[0], EnemyAIBase.Modifiers.StunnedByDrummer));
        Assert.True(clowns[0].GetComponent<LandEnemyMovement>().isPushingBack);
        Assert.Equal(1, Done(GoalType.StunWithDrummer));
        Active<DrummerProjectile>().Single().gameObject.SetActive(false); // met by hand, so the host's contacts do not meet it again
        // The heart projectile stuns the bunny and shows its heart effect.
        Touch(Active<HeartProjectile>().Single().gameObject, bunny.transform);
        Assert.True(Flag(bunny, EnemyAIBase.Modifiers.StunnedByHeart));
        Assert.True(bunny.transform.Find("HeartEffect").gameObject.activeSelf);

        // The finger at (0,4) runs up to 10 s of contacts until a bubble catches a clown; the
        // caught clown rises, dies within 3 s and pays 10 with one death.
        Finger(0, 4);
        GameObject caught = null;
        for (int i = 0; i < 100 && caught == null; i++)
        {
            RunWithContacts(0.1f);
            caught = clowns.FirstOrDefault(c => Flag(c, EnemyAIBase.Modifiers.CaughtInBubble));
        }
        var y = caught.transform.position.y;
        RunWithContacts(0.5f);
        Assert.True(caught.transform.position.y > y);
        RunWithContacts(3f);
        Assert.False(caught.GetComponent<EnemyCore>().IsAlive());
        Assert.Equal(10, Game.EarnedMoney);
        Assert.Equal(1, Game.CountEnemyDie);

        Lift();
        var vocalist = Object.FindObjectOfType<VocalistController>();
        // Waiting TimeToFireSpecial makes the solo ready; its first second fires 6 to 12 notes,
        // and five seconds later the rate is back to 2 to 4.
        EngineHost.Run(vocalist.TimeToFireSpecial);
        Finger(0, 0);
        EngineHost.Frame();
        var fired = AccuracyManager.instance.NotesFired;
        EngineHost.Run(1f);
        Assert.InRange(AccuracyManager.instance.NotesFired - fired, 6, 12);
        EngineHost.Run(5f);
        fired = AccuracyManager.instance.NotesFired;
        EngineHost.Run(1f);
        Assert.InRange(AccuracyManager.instance.NotesFired - fired, 2, 4);
    }

    [Fact]
    public void J28_BubbleFindingNoEnemyItCanCatchFliesOffTheField()
    {
        // With drummer upgrade 1 and bunnies on their own rows, the bubble fired at (0,4) after 21
        // s rises, is put away within 3 s and catches no one.
        Play(() => Band(1, 0, 0), Scenes.Wave(Bunny, 2, 60));
        Finger(0, 4);
        EngineHost.Run(21f);
        var bubble = Active<BubbleProjectile>().Single();
        var start = bubble.transform.position;

        EngineHost.Run(0.5f);
        Assert.True(bubble.transform.position.y > start.y);
        RunWithContacts(3f);
        Assert.False(bubble.gameObject.activeSelf);
        Assert.All(EnemiesManager.instance.ActiveEnemies, e => Assert.False(Flag(e, EnemyAIBase.Modifiers.CaughtInBubble)));
    }

    static void Equip(params string[] skills)
    {
        // Every slot is cleared before filling, so only the given skills are equipped, in slot
        // order; SaveFactors stores them.
        for (int i = 0; i < SkillsContainer.SKILL_SLOTS_NUMBER; i++) SkillsContainer.instance.ClearSlot(i);
        for (int i = 0; i < skills.Length; i++) SkillsContainer.instance.SetSlot(i, skills[i]);
        PlayerProgress.SaveFactors();
    }

    /// <summary>
    /// A skill is cooling down while its Cooldown child is active.
    /// </summary>
    static bool CoolingDown(Skill skill) => skill.transform.Find("Cooldown").gameObject.activeSelf;

    [Fact]
    public void J29_TapSkillsActOnTheEnemiesAndGoOnCooldown()
    {
        Play(() => Equip("NACHOS", "YAMATO", "SONIC_WAVE"), Scenes.Wave(Clown, 3, 60));
        var skills = Active<Skill>();
        // The names are sorted because slot order is not what is checked; all three start cooling
        // and are ready after 10 s.
        Assert.Equal(new[] { "NACHOS", "SONIC_WAVE", "YAMATO" }, skills.Select(k => k.SkillName).OrderBy(n => n));
        Assert.All(skills, k => Assert.True(CoolingDown(k)));
        EngineHost.Run(10f);
        Assert.All(skills, k => Assert.False(CoolingDown(k)));
        var clowns = EnemiesManager.instance.ActiveEnemies.ToList();

        // Nachos starts its cooldown at once, brings three nachos within 0.5 s, and a touching one
        // red-stuns a clown.
        Assert.True(Press("NachosSkill.ActivateSkill"));
        Assert.True(CoolingDown(skills.OfType<NachosSkill>().Single()));
        EngineHost.Run(0.5f);
        Assert.Equal(3, Active<Nachos>().Count);
        Touch(Active<Nachos>()[0].gameObject, clowns[0].transform);
        Assert.True(Flag(clowns[0], EnemyAIBase.Modifiers.RedStunned));

        // Yamato takes every clown from 6 to 4 within 2.6 s.
        Assert.True(Press("YamatoSkill.ActivateSkill"));
        EngineHost.Run(2.6f);
        Assert.All(clowns, c => Assert.Equal(6 - 2, Health(c)));

        // The sonic wave stops normal shooting until a finger aims it; 0.1 s after lifting,
        // shooting is back and the orb flies straight, killing the clown it touches.
        Assert.True(Press("SonicWaveSkill.ActivateSkill"));
        Assert.False(PlayerController.canShoot);
        Finger(clowns[1].transform.position.x, clowns[1].transform.position.y);
        EngineHost.Frame();
        Lift();
        EngineHost.Run(0.1f);
        Assert.True(PlayerController.canShoot);
        var orb = Object.FindObjectOfType<SonicWaveProjectile>().GetComponent<Rigidbody2D>();
        var velocity = orb.velocity;
        EngineHost.Frame(0.04f);
        Assert.True(velocity == orb.velocity);
        Touch(Object.FindObjectOfType<SonicWaveProjectile>().gameObject, clowns[1].transform);
        Assert.False(clowns[1].GetComponent<EnemyCore>().IsAlive());
        Assert.All(skills, k => Assert.True(CoolingDown(k)));
    }

    // The dragged item's frame may run before the drag handler's, so what the handler leaves is what is dropped.
    static void Drag(Skill skill, float x, float y)
    {
        // The pointer lies over the world point, and a frame runs both between the drag calls and
        // after the drop.
        var pointer = new PointerEventData(EventSystem.current) { position = ScreenPoint(x, y) };
        ((IBeginDragHandler)skill).OnBeginDrag(pointer);
        Finger(x, y);
        EngineHost.Frame();
        ((IDragHandler)skill).OnDrag(pointer);
        Lift();
        ((IEndDragHandler)skill).OnEndDrag(pointer);
        EngineHost.Frame();
    }

    // Frames as the host runs them: the trigger contacts of overlapping boxes are delivered after each.

    [Theory]
    [InlineData("AUTOGRAPHER")]
    [InlineData("THUNDER_CLOUD")]
    [InlineData("CROWD_DIVER")]
    [InlineData("PENTAGRAM")]
    [InlineData("THE_GATES")]
    public void J30_DragSkillDroppedInBoundsActsAndOutOfBoundsIsRefused(string name)
    {
        // One drag skill and two clowns; ten seconds make the skill ready.
        Play(() => Equip(name), Scenes.Wave(Clown, 2, 60));
        var skill = Active<Skill>().Single();
        var clown = EnemiesManager.instance.ActiveEnemies[0];
        EngineHost.Run(10f);

        // A drop at x 9.5 is refused: no cooldown, shooting still on, and no drag object left.
        Drag(skill, 9.5f, -3);
        Assert.False(CoolingDown(skill));
        Assert.True(PlayerController.canShoot);
        Assert.Empty(Active<DragAndDropBase>());

        // The clown goes to x 2, or to 6 for the gates, on the spawn side of the gate dropped at
        // 2.
        clown.transform.position = new Vector3(name == "THE_GATES" ? 6 : 2, -3);
        Drag(skill, 2, -3);
        Assert.True(CoolingDown(skill));
        Assert.True(PlayerController.canShoot);
        switch (name)
        {
            // The clown seeks the autograph after 3 s; later drags move it, and after the drop at
            // (5.9,-4.5) it rests at y -4.5.
            case "AUTOGRAPHER":
                EngineHost.Run(3f);
                Assert.True(Flag(clown, EnemyAIBase.Modifiers.SeekingAutograph));
                Drag(skill, 0, 3);
                EngineHost.Run(7.5f);
                Drag(skill, 5.9f, -4.5f);
                EngineHost.Run(3f);
                Assert.Equal(-4.5f, Object.FindObjectOfType<Autograph>().transform.position.y, 2);
                break;
            // The cloud takes the clown from 6 to 2 within 0.1 s of contacts.
            case "THUNDER_CLOUD":
                RunWithContacts(0.1f);
                Assert.Equal(6 - 4, Health(clown));
                break;
            // The guitarist slams within 2 s and kills the clown, is idle back at his stand 3 s
            // later, and even when charmed dives again after the cooldown.
            case "CROWD_DIVER":
                var diver = GameObject.Find("Guitarist");
                var stand = diver.transform.position;
                RunWithContacts(2f);
                Assert.Equal(CrowdDive.State.Slamming, diver.GetComponent<CrowdDive>().CurrentState);
                Assert.Equal(0, Health(clown));
                RunWithContacts(3f);
                Assert.Equal(CrowdDive.State.Idle, diver.GetComponent<CrowdDive>().CurrentState);
                Assert.Equal(stand, diver.transform.position);
                EngineHost.Run(10f);
                diver.GetComponent<PlayerCharmEffect>().Charm();
                Drag(skill, 2, -3);
                RunWithContacts(4f);
                Assert.Equal(CrowdDive.State.Slamming, diver.GetComponent<CrowdDive>().CurrentState);
                break;
            // The pentagram kills the clown within 2 s.
            case "PENTAGRAM":
                RunWithContacts(2f);
                Assert.Equal(0, Health(clown));
                break;
            // The gate stands exactly at the drop point; the clown's hits bring it under 25 within
            // 1.1 s, and the stage keeps all 30.
            case "THE_GATES":
                var gate = Active<Barriers>().Single(b => b.IsSpecialSkill);
                Assert.True(new Vector3(2, -3) == gate.transform.position);
                Touch(clown, gate);
                EngineHost.Run(1.1f);
                Assert.True(EngineHost.Get<float>(gate, "currentHealthPoints") < 25);
                Assert.Equal(30, Stage.HealthActual);
                break;
        }
    }
}
