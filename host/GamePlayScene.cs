// The GamePlay scene: camera, stage and barriers, the field's lanes and trigger lines, the band, the managers,
// the screen with its buttons, the tramp and police events, the skills, the tutorial, and the prefabs they
// spawn; the waves come from Data.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // Enemy prefabs outlive scenes, as assets do: the waves in Data point at them.
    static GameObject enemyPrefabs;
    /// <summary>
    /// Kind name to kept prefab: every enemy kind that Kind builds, the tutorial lady, and the two
    /// event waves. Unknown names throw from the indexer in EnemyKind.
    /// </summary>
    static Dictionary<string, GameObject> kinds;

    /// <summary>
    /// The scene is built top-down under one root. Fields are wired by name through Set, so a
    /// renamed field on a game component breaks only at run time. WakeRoots runs last, after every
    /// object and reference below is in place.
    /// </summary>
    static void GamePlay()
    {
        KeptObjects();
        // The kept Data tells a map-started level from a directly loaded scene: only the latter
        // arrives with Waves still null.
        var data = Kept<Data>();
        if (data.Waves == null)
        {
            // Loaded directly, with no map before it: level 1, and the same small waves for every level.
            data.CurrentPlayedLevel = 1;
            // Level 1 is area 0, step 1, so one kind (Bunny) and 2 + 1/5 = 2 waves, each of 2 +
            // 1/3 + 0 = 2 bunnies at interval 10. Step 1 meets neither event rule.
            data.Waves = LevelWaves(1);
            // One entry per level index from 0. LevelWaves reads areaKinds[level / 15], so this
            // holds only while NUMBER_OF_LEVELS is at most 60 (four areas of fifteen).
            Unlock.cachedWaves = Enumerable.Range(0, GameSetting.NUMBER_OF_LEVELS).Select(LevelWaves).ToArray();
        }
        var camera = MainCamera();
        // At z -10 the camera sits in front of the sprites, which all stay at z 0.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<AudioListener>();
        camera.gameObject.AddComponent<CameraShakeEffect>();
        var t = Root("GamePlay");
        // Templates live under this holder.
        var prefabs = Obj("Prefabs", t).transform;
        // It is inactive, so its children are inactive in the hierarchy. FindObjectsOfType skips
        // them, which keeps Contacts.Deliver and Clips.Play away from templates until copies are
        // made.
        prefabs.gameObject.SetActive(false);
        // Needed for the canvas buttons below to receive clicks and drags.
        Add<EventSystem>("EventSystem", t);
        // The background covers the screen (the camera sees 17.8 by 10); what flies out of it is put away.
        Obj("Background", t, "Background").AddComponent<BoxCollider2D>().size = new Vector2(17.8f, 10);

        // Stage and barriers, with the parts whose sprites show the damage. The stage's front meets every lane
        // at x -4, and the barriers stand before it.
        var stage = Drawn("Stage", t, "Stage").AddComponent<Stage>();
        // With its 6 by 4 box, the stage spans x -10 to -4 and y -4.5 to -0.5. That covers every
        // lane from -1.5 to -4.5.
        stage.transform.position = new Vector3(-7, -2.5f);
        stage.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(6, 4);
        // StageBack gets an Animator, and the LED is parented under it rather than under the
        // stage.
        Drawn("StageBack", stage.transform).AddComponent<Animator>();
        Drawn("LED", stage.transform.Find("StageBack"));
        Drawn("SpeakerRight", stage.transform);
        Drawn("SpeakerLeft", stage.transform);
        var lights = Obj("StageLights", stage.transform).transform;
        // Field names come from the lamp names. "FirstLamp" becomes "firstLampOnStage", while
        // "LampsHolderFirst" becomes "lampsHolderFirst", with no suffix.
        foreach (var lamp in new[] { "FirstLamp", "SecondLamp", "ThirdLamp", "LampsHolderFirst", "LampsHolderSecond" })
            Set(stage, char.ToLower(lamp[0]) + lamp.Substring(1) + (lamp.StartsWith("Lamps") ? "" : "OnStage"), Drawn(lamp, lights));
        // Every non-public List<Sprite> field of the stage is filled with blank art before the
        // scene wakes.
        SpriteLists(stage);
        var barriers = Drawn("Barriers", t, "Barriers");
        // The barriers start hidden. The stage holds them through its "barriers" field.
        barriers.SetActive(false);
        barriers.transform.position = new Vector3(-3.5f, -2.5f);
        // The 1 by 4 box at x -3.5 spans x -4 to -3, directly in front of the stage's front edge.
        barriers.AddComponent<BoxCollider2D>().size = new Vector2(1, 4);
        SpriteLists(barriers.AddComponent<Barriers>());
        Set(stage, "barriers", barriers);

        // Enemies come from the right, along these lanes, and stay within the constraints.
        var enemiesManager = Add<EnemiesManager>("EnemiesManager", t);
        // Four spawn points, all at x 9.5, at y -1.5, -2.5, -3.5 and -4.5: one per lane, top to
        // bottom.
        Set(enemiesManager, "spawnPoints", Enumerable.Range(0, 4).Select(i => Point("SpawnPoint" + i, enemiesManager.transform, 9.5f, -1.5f - i)).ToList());
        var bounds = Add<SceneConstraints>("SceneConstraints", t);
        // The vertical range is -1 to -4.8, so the lowest lane at -4.5 still fits.
        bounds.upperConstraint = Point("Upper", bounds.transform, 0, -1);
        bounds.lowerConstraint = Point("Lower", bounds.transform, 0, -4.8f);
        bounds.leftConstraint = Point("Left", bounds.transform, -9, 0);
        // The horizontal range runs from -9, behind the stage, to 10, just past the spawn points
        // at 9.5.
        bounds.rightConstraint = Point("Right", bounds.transform, 10, 0);
        // Lines on the field whose crossing some enemy kinds wait for, and the wall the graffiti men paint.
        foreach (var (zone, x) in new[] { (GameSetting.NAME_THROWABLE_TRIGGER, 4f), (GameSetting.NAME_CHARGING_TRIGGER, 0f),
            (GameSetting.NAME_CLOWN_GET_OFF_TRIGGER, 5f), (GameSetting.NAME_CANNON_IGNITE_TRIGGER, 6f), (GameSetting.NAME_MAGICIAN_STOP_TRIGGER, 3f) })
            Point(zone, t, x, -3).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 4);
        var wall = Add<GraffitiController>("GraffitiWall", t);
        // Three renderers, one per graffiti stage.
        Set(wall, "graffitiRenderers", Enumerable.Range(0, 3).Select(i => Drawn("Graffiti" + i, wall.transform).GetComponent<SpriteRenderer>()).ToArray());

        // The band: each musician's controller with the projectiles it pools, one for each upgrade level.
        var note = Projectile<Projectile>("Note", prefabs, 1, GameSetting.TAG_NOTE);
        var critical = Obj("CriticalHit", prefabs);
        critical.AddComponent<CriticalHit>();
        // The critical-hit effect is a template under the inactive holder, so it is copied rather
        // than shown in place.
        Set(note.GetComponent<Projectile>(), "criticalHitAnimation", critical.transform);
        var heart = Drawn("Heart", prefabs, GameSetting.TAG_HEART_PROJECTILE);
        // A shot pairs a BoxCollider2D with a Rigidbody2D. Contacts.Deliver only looks for
        // overlaps from objects that carry both, and counts only BoxCollider2D others.
        heart.AddComponent<BoxCollider2D>();
        heart.AddComponent<Rigidbody2D>();
        heart.AddComponent<HeartProjectile>();
        // The bubble catches only once it has appeared.
        var bubble = Drawn("Bubble", prefabs);
        bubble.AddComponent<BoxCollider2D>();
        bubble.AddComponent<Rigidbody2D>();
        bubble.AddComponent<Animator>().AddBehaviour<BubbleProjectileAppearsSMB>();
        // An empty "when" plays on enabling. OnEnable sets the timer to 0.5 and enters
        // BubbleProjectileAppearsSMB. The behaviour is left once 0.5 s, scaled by the animator's
        // speed, has passed.
        bubble.AddComponent<Clips>().Add("", "BubbleProjectileAppearsSMB", 0.5f);
        bubble.AddComponent<BubbleProjectile>();
        // Attack lists by upgrade level. The guitarist's fifth slot is the heart. The drummer has
        // two: a drum shot of damage 3, then the bubble.
        var guitarist = Musician<PlayerController>("Guitarist", GameSetting.GUITARIST, t, -7, note, note, note, note, heart);
        var bassist = Musician<PlayerController>("Bassist", GameSetting.BASSIST, t, -8, note, note, note, note, note);
        var drummer = Musician<DrummerController>("Drummer", GameSetting.DRUMMER, t, -6, Projectile<DrummerProjectile>("DrumShot", prefabs, 3, GameSetting.TAG_DRUMMER_PROJECTILE), bubble);
        var vocalist = Musician<VocalistController>("Vocalist", GameSetting.VOCALIST, t, -5, note, note);
        // The vocalist alone carries a tag, set after Musician has built it.
        vocalist.tag = GameSetting.TAG_VOCALIST;
        guitarist.AddComponent<AudioSource>();
        // QuadraticMovement starts from the guitarist's own transform.
        Set(guitarist.AddComponent<QuadraticMovement>(), "point1", guitarist.transform);
        var crowdDive = guitarist.AddComponent<CrowdDive>();
        crowdDive.guitar = Drawn("Guitar", guitarist.transform).GetComponent<SpriteRenderer>();
        // The dive: the jump, the flight (until "fly" ends at the slam), then the way back from behind the stage.
        crowdDive.backCoordinate = Point("BackCoordinate", t, -9, -1.5f);
        foreach (var action in new[] { SMBCrowdDiver.CrowdDiverAction.StartFlying, SMBCrowdDiver.CrowdDiverAction.ComingBack })
            Set(guitarist.GetComponent<Animator>().AddBehaviour<SMBCrowdDiver>(), "crowdDiverAction", action);
        // "^dive" starts when code sets the bool "dive" to true. Play clears it back to false and
        // exits StartFlying after 0.5 s. "!fly" starts on the frame "fly" goes from true to false,
        // and exits ComingBack 1 s later.
        guitarist.AddComponent<Clips>().Add("^dive", "SMBCrowdDiver", 0.5f, "StartFlying").Add("!fly", "SMBCrowdDiver", 1, "ComingBack");
        // The order given here is guitarist, bassist, drummer, vocalist.
        Set(Add<GameSetting>("GameSetting", t), "musiciansList", new List<GameObject> { guitarist, bassist, drummer, vocalist });

        // Managers; the butterfly flies about while few enemies are on the field.
        var managers = Obj("Managers", t);
        // All four managers share the one Managers object.
        var gameManager = managers.AddComponent<GameManager>();
        var agent = managers.AddComponent<BandExperienceAgent>();
        var cheats = managers.AddComponent<Cheats>();
        var butterflies = managers.AddComponent<ButterflyManager>();
        // One butterfly template fills both the normal and the zombie slot, and both prefab fields
        // point to it.
        var butterfly = Drawn("Butterfly", prefabs);
        butterfly.AddComponent<Animator>();
        butterfly.AddComponent<BoxCollider2D>();
        var flyingArea = Obj(GameSetting.NAME_BUTTERFLY_FLYING_AREA, t).AddComponent<BoxCollider2D>();
        flyingArea.size = new Vector2(6, 2);
        // At (-9, 3) the spawn point lies behind the stage and above the lanes.
        var butterflySpawn = Point(GameSetting.NAME_BUTTERFLY_SPAWN_POINT, t, -9, 3);
        butterflySpawn.gameObject.AddComponent<BoxCollider2D>();
        Set(butterfly.AddComponent<Butterfly>(), "flyingArea", flyingArea);
        Set(butterfly.GetComponent<Butterfly>(), "spawnPoint", butterflySpawn);
        Set(butterflies, "butterflyPrefab", butterfly);
        Set(butterflies, "zombieButterflyPrefab", butterfly);
        Set(butterflies, "butterflySpawnPosition", butterflySpawn);

        // The screen: bars, texts, the countdown, the pause menu and the result tables with their buttons.
        var canvas = Obj("Canvas", t).transform;
        canvas.gameObject.AddComponent<Canvas>();
        var ui = canvas.gameObject.AddComponent<GameUIManager>();
        var uiController = canvas.gameObject.AddComponent<GameUIController>();
        AchievementsObjects(canvas);
        // The money text starts at "0" and gets an Animator through With.
        var moneyText = Label("MoneyText", canvas, "0");
        With<Animator>(moneyText);
        Set(ui, "moneyText", moneyText);
        SpriteLists(ui);
        // The ads controller is the kept one, carried over from earlier scenes, not built here.
        Set(ui, "adsController", Kept<AddsController>());
        foreach (var bar in new[] { "maxWaveProgressBarImage", "vocalistBarImage" })
        {
            var image = Img(bar, canvas);
            // Bars start empty, with a fill of 0.
            image.fillAmount = 0;
            // The loop value is both the object name and the UI manager field it fills.
            Set(ui, bar, image);
        }
        Set(uiController, "lvlNumber", Label("LevelNumber", canvas));
        Set(uiController, "levelWaveText", Label("LevelWaveText", canvas));
        var countdown = Panel("CountToStart", canvas);
        Set(uiController, "countToStartPanel", countdown.GetComponent<Image>());
        Set(cheats, "countDownPanel", countdown);
        // Pressing this button calls the cheats' DisableCountDown. That ends the countdown on the
        // panel it sits in.
        Btn("SkipCountdownButton", countdown.transform, cheats, "DisableCountDown");
        // Dracula's smog shows only with him (his Awake shows it), and fades when his bats are beaten.
        var smog = Drawn("DraculaSmog", t);
        smog.AddComponent<ObjectFader>();
        // Hidden at start. The UI controller keeps it through "draculaSmog".
        smog.SetActive(false);
        Set(uiController, "draculaSmog", smog);
        // Btn returns the button that gameManager stores. Its click runs the UI controller's
        // Pause.
        Set(gameManager, "pauseButton", Btn("PauseButton", canvas, uiController, "Pause"));
        Set(gameManager, "stageObject", stage.gameObject);
        Set(gameManager, "vocalistObject", vocalist);
        Set(gameManager, "starsInfo", Animated("StarsInfo", canvas));
        foreach (var info in new[] { "bandLevelIncrementInfoLevelCleared", "bandLevelIncrementInfoGameOver" })
            Set(agent, info, Panel(info, canvas).AddComponent<Animator>().GetComponent<Image>());
        foreach (var hidden in new[] { "blockingPanel", "replayMovingArrow", "nextLevelMovingArrow", "goToMapMovingArrow" })
            Set(gameManager, hidden, Panel(hidden, canvas));

        var pause = Table("PauseTable", canvas);
        Set(uiController, "tablePause", pause);
        Btn("ResumeButton", pause.transform, uiController, "Resume");
        Btn("RestartButton", pause.transform, uiController, "RestartGame");
        Btn("MapButton", pause.transform, uiController, "LoadMapScene");
        Set(uiController, "nextLevelButton", Btn("NextLevelButton", pause.transform, uiController, "LoadNextLevel"));
        Set(uiController, "soundSwitchImage", Btn("SoundButton", pause.transform, uiController, "SwitchSound").GetComponent<Image>());
        var sound = Add<Slider>("SoundSlider", pause.transform);
        Set(uiController, "sound", sound);
        // The listener drops the slider's new value and calls ChangeSoundValue with no argument.
        sound.onValueChanged.AddListener(value => uiController.ChangeSoundValue());

        var win = Table("WinTable", canvas);
        Set(ui, "tableWinFader", win);
        // The cleared-level labels are filled by a component on the win table itself.
        var labels = win.gameObject.AddComponent<LevelClearedFillLabels>();
        foreach (var text in new[] { "textEnemyKilled", "textAccuracy", "textMoneyAmount", "textExpAmount" })
            Set(labels, text, Label(text, win.transform));
        Set(ui, "levelClearedNumber", Label("LevelClearedNumber", win.transform));
        Btn("ShareButton", win.transform, ui, "FacebookShare");
        var lost = Table("GameOverTable", canvas);
        Set(ui, "tableGameOverFader", lost);
        foreach (var text in new[] { "enemiesLeftText", "enemiesKilledText", "moneyGainedText" })
            Set(ui, text, Label(text, lost.transform));
        // The continue button has two handlers: GameResumed, set by Btn, and ContinueGame, added
        // by On. One click runs both.
        var continueButton = Btn("ContinueButton", lost.transform, gameManager, "GameResumed");
        On(continueButton, uiController, "ContinueGame");
        Set(ui, "continueGameButton", continueButton);
        // Six result buttons, three on each table. The tuple gives the game manager field, the
        // table to hang it on, and the UI controller handler.
        foreach (var (field, table, handler) in new[] { ("winReplayButton", win, "RestartGame"), ("winNextLevelButton", win, "LoadNextLevel"),
            ("winMenuButton", win, "LoadMapScene"), ("overReplayButton", lost, "RestartGame"), ("overNextLevelButton", lost, "LoadNextLevel"),
            ("overMenuButton", lost, "LoadMapScene") })
        {
            var button = Btn(field, table.transform, uiController, handler);
            // Each button gets its own Canvas and GraphicRaycaster, so it takes clicks apart from
            // the table's CanvasGroup.
            With<Canvas>(button);
            With<GraphicRaycaster>(button);
            Set(gameManager, field, button.gameObject);
            // The win table's next-level button is stored twice, the second time under
            // "goToNextLevelButton".
            if (field == "winNextLevelButton") Set(gameManager, "goToNextLevelButton", button);
        }

        // The tramp of the day and city stages sleeps on his bench until his event wakes him.
        var trampEvent = Obj("Tramp", t);
        trampEvent.AddComponent<GameEventTrampController>();
        Set(uiController, "tramp", trampEvent);
        Drawn("TrampCloud", trampEvent.transform).AddComponent<TrampCloudController>();
        // Parented to the event, so the tramp is a scene object and not a kept prefab. It has
        // health 10, speed 1 and money 20.
        var tramp = Enemy<EnemyTrampController, EnemyTrampAI, EnemyTrampMovement>("TrampEnemy", 10, 1, 20, trampEvent.transform);
        // The tramp starts at (7, -1.2), the same spot as the bench point set below.
        tramp.transform.position = new Vector3(7, -1.2f);
        NotCounted(tramp);
        // Four SMBTramp behaviours, one per Type. The clips pick them by the "type" field's text.
        foreach (var state in new[] { SMBTramp.Type.WakeUp, SMBTramp.Type.Walking, SMBTramp.Type.GoingToBench, SMBTramp.Type.SetSleeping })
            tramp.GetComponent<Animator>().AddBehaviour<SMBTramp>().type = state;
        // "danceonce" names no state, so it calls no behaviour of its own; after 1 s its "then"
        // enters the Walking behaviour. The 0-length clips enter and exit in one Play: the timer
        // drops below zero on that same pass.
        tramp.GetComponent<Clips>().Add("wakeup", "SMBTramp", 1.5f, "WakeUp").Add("danceonce", null, 1, then: "SMBTramp Walking")
            .Add("!dancing", "SMBTramp", 0, "Walking").Add("arrivedtoendpoint", "SMBTramp", 1, "GoingToBench").Add("arrivedtobench", "SMBTramp", 0, "SetSleeping");
        Set(tramp.AddComponent<TrampRendererManager>(), "renderers", new[] { Drawn("Body", tramp.transform) });
        var trampMovement = tramp.GetComponent<EnemyTrampMovement>();
        var walkArea = Obj("TrampWalkArea", trampEvent.transform).AddComponent<BoxCollider2D>();
        walkArea.transform.position = new Vector3(2, -3);
        // Centred at (2, -3), the 8 by 3 area spans x -2 to 6 and y -4.5 to -1.5.
        walkArea.size = new Vector2(8, 3);
        Set(trampMovement, "extents", walkArea);
        Set(trampMovement, "upperCoordinate", Point("TrampUpper", trampEvent.transform, 2, -1.2f));
        Set(trampMovement, "benchCoordinate", Point("TrampBench", trampEvent.transform, 7, -1.2f));

        // The police event of the city stages: a car brings the policeman, who eats and throws donuts.
        var police = Add<PoliceEventController>("PoliceEvent", t);
        // (11, -3) lies right of the spawn points, outside the camera's view, which ends at x 8.9.
        Set(police, "startPosition", Point("PoliceStart", police.transform, 11, -3));
        // A scene copy of the hooligan, parented to the holder. It is a separate object from the
        // kept kind that EnemyKinds builds.
        var hooligan = Enemy<EnemyHooliganController, LandEnemyAI, LandEnemyMovement>("Hooligan", 6, 0.7f, 10, prefabs);
        // The hooligans the police brings come on top of the level's count (its event counts the policeman only).
        NotCounted(hooligan);
        Set(police, "hooliganPrefab", hooligan);
        // Both the plain and the dog-leading slot get this same hooligan.
        Set(police, "hooliganWithDogPrefab", hooligan);
        var donut = Drawn("Donut", prefabs);
        donut.AddComponent<BoxCollider2D>();
        donut.AddComponent<Rigidbody2D>();
        donut.AddComponent<ThrowableProjectile>();
        var policeman = Enemy<EnemyPolicemanController, EnemyPolicemanAI, EnemyPolicemanMovement>("Policeman", 20, 1.5f, 50, prefabs);
        foreach (var action in new[] { SMBPoliceman.ActionType.Ate, SMBPoliceman.ActionType.FinishedAttack })
            Set(policeman.GetComponent<Animator>().AddBehaviour<SMBPoliceman>(), "actionType", action);
        // Both "throw" clips start on the same trigger. Play reads the set triggers before it
        // resets any, so the second clip still sees it. "Throw" is sent at 0.5 s, and
        // FinishedAttack exits at 1 s.
        policeman.GetComponent<Clips>().Add("eat", "SMBPoliceman", 2, "Ate").Add("throw", null, 0.5f, message: "Throw").Add("throw", "SMBPoliceman", 1, "FinishedAttack");
        var car = Drawn("PoliceCar", prefabs);
        car.AddComponent<BoxCollider2D>();
        var carAnimator = car.AddComponent<Animator>();
        foreach (var action in new[] { SMBPoliceCar.ActionType.OnGetOff, SMBPoliceCar.ActionType.FinishedAttack, SMBPoliceCar.ActionType.GotIn })
            Set(carAnimator.AddBehaviour<SMBPoliceCar>(), "actionType", action);
        // The car follows the same pattern: DonutAttack is sent at 0.5 s, and FinishedAttack exits
        // at 1 s. Get off and get in each exit their own behaviour after 1 s.
        car.AddComponent<Clips>().Add("attack", null, 0.5f, message: "DonutAttack").Add("attack", "SMBPoliceCar", 1, "FinishedAttack").Add("getoff", "SMBPoliceCar", 1, "OnGetOff").Add("getin", "SMBPoliceCar", 1, "GotIn");
        Set(car.AddComponent<PoliceCarMovement>(), "speed", 2f);
        foreach (var thrower in new[] { car, policeman })
            Set(thrower.AddComponent<EnemyDonutAttack>(), "donuts", new[] { donut });
        var carController = car.AddComponent<PoliceCarController>();
        Set(carController, "policemanPrefab", policeman);
        // Point sets a world position, so the spawn point lands at (-1, 0) whatever the car's
        // position is at this moment.
        Set(carController, "policemanSpawnPoint", Point("PolicemanSpawn", car.transform, -1, 0));
        Set(police, "policeCarPrefab", car);

        // Skills: hidden until GameUIManager puts the equipped ones into the three slots.
        var slots = Enumerable.Range(0, SkillsContainer.SKILL_SLOTS_NUMBER).Select(i => Btn("SkillSlot" + i, canvas)).ToList();
        Set(ui, "SkillsInventorySlots", slots);
        var nachos = Skill<NachosSkill>("NACHOS", canvas);
        var nachosPrefab = Drawn("Nachos", prefabs);
        nachosPrefab.AddComponent<AudioSource>();
        nachosPrefab.AddComponent<BoxCollider2D>();
        nachosPrefab.AddComponent<Nachos>();
        Set(nachos, "nachosPrefab", nachosPrefab);
        // Three drops at x -2, 2 and 6, at y 6, just above the top of the view at y 5.
        Set(nachos, "spawnPoints", Enumerable.Range(0, 3).Select(i => Point("NachosSpawn" + i, nachos.transform, -2 + 4 * i, 6)).ToList());
        var yamatoSkill = Skill<YamatoSkill>("YAMATO", canvas);
        var yamato = Animated("Yamato", t, false);
        // Yamato starts at (2, 8), above the view. Its stop point is at (2, -2.5), within the
        // lanes.
        yamato.transform.position = new Vector3(2, 8);
        yamato.AddComponent<AudioSource>();
        Set(yamato.AddComponent<Yamato>(), "stopPoint", Point("YamatoStop", t, 2, -2.5f));
        Set(yamatoSkill, "yamato", yamato);
        var sonic = Skill<SonicWaveSkill>("SONIC_WAVE", canvas);
        var orb = Drawn("SonicOrb", prefabs, GameSetting.TAG_SONIC_WAVE);
        orb.AddComponent<BoxCollider2D>();
        orb.AddComponent<Rigidbody2D>();
        orb.AddComponent<SonicWaveProjectile>();
        var arrow = Drawn("SonicArrow", prefabs);
        Set(arrow.AddComponent<SonicWave>(), "orbWaveProjectile", orb);
        Set(sonic, "sonicWaveAttackPrefab", arrow);
        // The sonic arrow starts at the guitarist's transform.
        Set(sonic, "startArrowPosition", guitarist.transform);
        var autographer = Skill<AutographerSkill>("AUTOGRAPHER", canvas);
        var autograph = Dropped<DragAndDropAutograph>("Autograph", prefabs);
        // The autograph gets its own QuadraticMovement, also starting from the guitarist.
        Set(autograph.AddComponent<QuadraticMovement>(), "point1", guitarist.transform);
        autograph.AddComponent<Autograph>();
        Set(autographer, "autographPrefab", autograph);
        var thunder = Skill<ThunderCloudSkill>("THUNDER_CLOUD", canvas);
        Set(thunder, "thunderCloudPrefab", Dropped<DragAndDropThunderCloud>("ThunderCloud", prefabs));
        // The storm comes 2 above the drop point (at most at 1.2); its bolt strikes the lanes below that point, to the field's end.
        var bolt = Obj("ThunderBolt", prefabs);
        var strike = bolt.AddComponent<BoxCollider2D>();
        // With a 1 by 4 box offset 4 down, the strike covers from 2 to 6 below the bolt's
        // position.
        strike.size = new Vector2(1, 4);
        strike.offset = new Vector2(0, -4);
        bolt.AddComponent<Animator>().AddBehaviour<SMBDeactivateOnExit>();
        // Starts on enabling, and after 1 s exits SMBDeactivateOnExit.
        bolt.AddComponent<Clips>().Add("", "SMBDeactivateOnExit", 1);
        bolt.AddComponent<ThunderBolt>();
        Set(thunder, "thunderCloudAnimationPrefab", bolt);
        var crowdDiveSkill = Skill<CrowdDiveSkill>("CROWD_DIVER", canvas);
        Set(crowdDiveSkill, "spot", Dropped<DragAndDropCrowdDiver>("CrowdDiveSpot", prefabs));
        var pentagramSkill = Skill<PentagramSkill>("PENTAGRAM", canvas);
        var pentagram = Dropped<DragAndDropPentagram>("Pentagram", prefabs);
        var flame = Drawn("PentagramFlame", prefabs);
        // The flame's animator holds OnPentagramFlameExitSMB.
        flame.AddComponent<Animator>().AddBehaviour<OnPentagramFlameExitSMB>();
        flame.AddComponent<PentagramFlame>();
        Set(pentagram.AddComponent<Pentagram>(), "fireEffectPrefab", flame);
        Set(pentagramSkill, "pentagramPrefab", pentagram);
        var gateSkill = Skill<GateSkill>("THE_GATES", canvas);
        var gate = Dropped<DragAndDropBarriers>("Gate", prefabs);
        // The gate takes the barrier tag and a Barriers part with "isSpecialSkill" set. That sets
        // it apart from the stage's own barriers.
        gate.tag = GameSetting.TAG_BARRIERS;
        var gateBarriers = gate.AddComponent<Barriers>();
        Set(gateBarriers, "isSpecialSkill", true);
        SpriteLists(gateBarriers);
        Set(gateSkill, "newGate", gate);
        // The eight skills, in this order. Each was built as a hidden button by Skill.
        Set(ui, "skills", new List<Skill> { nachos, yamatoSkill, sonic, autographer, thunder, crowdDiveSkill, pentagramSkill, gateSkill });

        // The first level's tutorial. Its animator's states follow each other once "isReady" is set (a few
        // after a while); entering and leaving them calls the tutorial's behaviours.
        var tutorialManager = Add<TutorialManager>("TutorialManager", Obj("Tutorial", canvas).transform);
        // The tutorial's Animator comes back as "steps". The chain below drives its states through
        // it.
        var steps = With<Animator>(tutorialManager);
        Set(tutorialManager, "textField", Faded(Label("TutorialText", tutorialManager.transform)));
        Set(tutorialManager, "nachosSkill", nachos);
        // Skill already made the nachos' cooldown child, which is found here by its "Cooldown"
        // name.
        Set(tutorialManager, "nachosCooldown", nachos.transform.Find("Cooldown").GetComponent<SkillCooldownAnimation>());
        Set(tutorialManager, "skillSlotToLock", slots[0]);
        // Each entry pairs whether it waits for "isReady" with what it does to the animator. The
        // empty action still uses up one "isReady".
        var chain = new (bool ready, System.Action act)[]
        {
            (false, () => steps.ExitState<TutorialStartSMB>()),
            (true, () => steps.EnterState<TutorialAttackTipSMB>()),
            (true, () => steps.ExitState<TutorialAttackTipSMB>()),
            (true, () => steps.EnterState<TutorialShootSMB>()),
            (true, () => steps.ExitState<TutorialFinishShootingSMB>()),
            (true, () => steps.EnterState<TutorialSkillsStart>()),
            (true, () => steps.ExitState<TutorialSkillsStart>()),
            (true, () => steps.EnterState<TutorialHowToSkillsSMB>()),
            (true, () => { steps.EnterState<SMBCanUseSkill>(); steps.EnterState<TutorialSkillAction>(); }),
            (true, () => steps.EnterState<TutorialSkillReadyToUseSMB>()),
            (true, () => { }),
            (true, () => steps.EnterState<SkillUSageStartSMB>()),
            (false, () => steps.EnterState<TutorialGoodJobSMB>()),
            (true, () => steps.ExitState<TutorialGoodJobSMB>()),
            (true, () => steps.EnterState<TutorialFinishSMB>()),
        };
        // Added in order, one instance per tutorial behaviour type.
        foreach (var behaviour in new StateMachineBehaviour[] { new TutorialStartSMB(), new TutorialAttackTipSMB(), new TutorialShootSMB(),
            new TutorialFinishShootingSMB(), new TutorialSkillsStart(), new TutorialHowToSkillsSMB(), new SMBCanUseSkill(), new TutorialSkillAction(),
            new TutorialSkillReadyToUseSMB(), new SkillUSageStartSMB(), new TutorialGoodJobSMB(), new TutorialFinishSMB() })
            steps.AddBehaviour(behaviour);
        var states = With<AnimatorStates>(tutorialManager);
        // Index of the next chain entry to run. Every condition compares against it, so entries
        // fire strictly in array order.
        int step = 0;
        for (int i = 0; i < chain.Length; i++)
        {
            // The copy gives each closure its own index. A C# for loop shares i across closures,
            // so without it every condition would read chain.Length.
            int at = i;
            // An entry's condition holds only when it is next and, if it waits, "isReady" is set.
            // Waiting entries pass 0.1 and the others 2.
            states.Add(() => step == at && (!chain[at].ready || steps.IsTriggerSet("isReady")), chain[at].ready ? 0.1f : 2f, () =>
            {
                // The trigger is cleared before step moves on, so one "isReady" advances only one
                // waiting entry.
                steps.ResetTrigger("isReady");
                step++;
                chain[at].act();
            });
        }
        WakeRoots();
    }

    // Each map area's enemy kinds, in the order its levels bring them in, and its boss (none in the hometown).
    static readonly string[][] areaKinds =
    {
        new[] { "Bunny", "Hooligan", "Bee", "HooliganWithDog", "Dove" },
        new[] { "Clown", "Juggler", "Acrobat", "ClownCar", "Cannon" },
        new[] { "GraffitiMan", "Hooligan", "Technofan", "HooliganWithDog", "Bee" },
        new[] { "Ghost", "Bat", "Bunny", "GraffitiMan", "Technofan" },
    };
    /// <summary>
    /// Indexed by area, like areaKinds. Only areas 1 and 3 have a boss here.
    /// </summary>
    static readonly string[] areaBosses = { null, "Magician", null, "Dracula" };

    // The waves a level hands to GamePlay: its area's kinds, a new one every third level, more waves and more
    // enemies as the level grows; a tramp event on every fifth level of the day and city areas, a police event
    // on the city's, and the area's boss (the police in the city) on its last level. The first level opens
    // with the tutorial's lady.
    public static List<EnemyInformation> LevelWaves(int level)
    {
        // Fifteen levels per area. For example, level 22 gives area 1, step 7.
        int area = level / 15, step = level % 15;
        // One kind more every third step. Step 7 takes 1 + 7/3 = 3 kinds: Clown, Juggler, Acrobat.
        // Step 14 takes all five.
        var kinds = areaKinds[area].Take(1 + step / 3).ToList();
        // Level 22 has 2 + 7/5 = 3 waves. The kinds are picked at (7 + i) % 3, giving Juggler,
        // Acrobat, Clown. Each wave holds 2 + 7/3 + 1 = 5 enemies at interval 10.
        var waves = Enumerable.Range(0, 2 + step / 5).Select(i => Wave(EnemyKind(kinds[(step + i) % kinds.Count]), 2 + step / 3 + area, 10)).ToList();
        // && binds before ||. The police come at steps 2, 7 and 12 of area 2, or on
        // END_LEVEL_CITY.
        if (area == 2 && step % 5 == 2 || level == GameSetting.END_LEVEL_CITY) waves.Add(Event(EnemyKind("PoliceEvent")));
        else if (area % 2 == 0 && step % 5 == 4) waves.Insert(1, Event(EnemyKind("TrampEvent")));
        // The boss comes last, on step 14: one enemy at interval 60, as a Boss wave.
        if (step == 14 && areaBosses[area] != null) waves.Add(Wave(EnemyKind(areaBosses[area]), 1, 60, EnemyInformation.WaveType.Boss));
        // Only level 0 gets the lady, placed ahead of its two one-bunny-kind waves.
        if (level == 0) waves.Insert(0, Wave(EnemyKind("TutorialLady"), 1, 30));
        return waves;
    }

    /// <summary>
    /// An event wave is a single entry at interval 15.
    /// </summary>
    static EnemyInformation Event(GameObject gameEvent) => Wave(gameEvent, 1, 15, EnemyInformation.WaveType.Event);

    // Each enemy kind's prefab (and the event waves'), built once and kept across scenes, as assets are.
    public static GameObject EnemyKind(string name)
    {
        // Rebuilt when nothing is built yet, or when the kept Bunny has been destroyed: Unity's ==
        // makes a destroyed object compare equal to null.
        if (kinds == null || kinds["Bunny"] == null) EnemyKinds();
        return kinds[name];
    }

    static void EnemyKinds()
    {
        // A fresh dictionary; every kind is registered again below.
        kinds = new Dictionary<string, GameObject>();
        // The heart effect starts hidden, and EnemyHeartEffect keeps it. The bunny keeps its melee
        // attack.
        var bunny = Kind<EnemyBunnyController, LandEnemyAI, EnemyBunnyMovement>("Bunny", 3, 0.8f, 5, enemy =>
        {
            var heart = Drawn("HeartEffect", enemy.transform);
            heart.SetActive(false);
            Set(enemy.AddComponent<EnemyHeartEffect>(), "heartEffectSprite", heart);
            enemy.AddComponent<EnemyAutographMovement>();
        }, melee: true);
        Kind<EnemyClownController, LandEnemyAI, LandEnemyMovement>("Clown", 5, 0.6f, 10, enemy =>
        {
            // Clowns can be caught in a bubble; the flag is set on the AI.
            enemy.GetComponent<LandEnemyAI>().canBeCaughtInBubble = true;
            enemy.AddComponent<EnemyAutographMovement>();
        }, melee: true);
        // Instantiate adds "(Clone)" to a name, so the copy is renamed. The assignment's value,
        // "TutorialLady", is also the key. Bunny must already exist here.
        var lady = Object.Instantiate(bunny, enemyPrefabs.transform);
        lady.AddComponent<TutorialEnemy>();
        kinds[lady.name = "TutorialLady"] = lady;
        var hooligan = Kind<EnemyHooliganController, LandEnemyAI, LandEnemyMovement>("Hooligan", 6, 0.7f, 10,
            enemy => enemy.GetComponent<Clips>().Add("batBreakEvent", "SMBBatBreak", 0.5f).GetComponent<Animator>().AddBehaviour<SMBBatBreak>(), melee: true);
        // The dog is a kind of its own, left out of the kill count.
        var dog = Kind<LandEnemyController, LandEnemyAI, LandEnemyMovement>("Dog", 6, 1.2f, 7, e => NotCounted(e), melee: true);
        Kind<EnemyHooliganWithDogController, LandEnemyAI, LandEnemyMovement>("HooliganWithDog", 6, 1, 7, enemy =>
        {
            // The leader holds the not-counted dog and the counted hooligan kind built just above.
            Set(enemy.GetComponent<EnemyHooliganWithDogController>(), "dogPrefab", dog);
            Set(enemy.GetComponent<EnemyHooliganWithDogController>(), "hooliganPrefab", hooligan);
        }, melee: true);
        // Bats scare the guitarist and bees the vocalist. Both are built by Scarer.
        Scarer("Bat", EnemyWhoScares.Type.Bat, bandEnumerator.BandMembers.Guitarist);
        Scarer("Bee", EnemyWhoScares.Type.Bee, bandEnumerator.BandMembers.Vocalist);
        Kind<LandEnemyController, TechnoFanAI, LandEnemyMovement>("Technofan", 6, 1, 7, enemy =>
        {
            // The fan's wave is a template under the kept holder, not a child of the enemy.
            var wave = Drawn("FanWave", enemyPrefabs.transform);
            wave.AddComponent<BoxCollider2D>();
            wave.AddComponent<Rigidbody2D>();
            wave.AddComponent<TechnoFanProjectile>();
            Set(enemy.AddComponent<TechnoFanAttack>(), "wavePrefab", wave);
        }, melee: true);
        var ball = Drawn("Ball", enemyPrefabs.transform);
        ball.AddComponent<BoxCollider2D>();
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<ThrowableProjectile>();
        // No melee is passed, so the juggler loses its EnemyMeleeAttack. Both throwable slots hold
        // the one ball.
        Kind<EnemyJugglerController, EnemyJugglerAI, EnemyJugglerMovement>("Juggler", 6, 1, 7, enemy =>
        {
            Set(enemy.AddComponent<EnemyJugglerAttack>(), "throwables", new[] { ball, ball });
            // Running points at x 4 and 3 on y -3, kept under the holder.
            Set(enemy.GetComponent<EnemyJugglerMovement>(), "runningPoints", new[] { 4f, 3f }.Select(x => Point("RunningPoint", enemyPrefabs.transform, x, -3)).ToArray());
            enemy.GetComponent<Animator>().AddBehaviour<SMBJugglerAttack>();
            enemy.GetComponent<Clips>().Add("attack", "SMBJugglerAttack", 1);
        });
        Kind<EnemyGhostController, EnemyGhostAI, EnemyGhostMovement>("Ghost", 6, 1, 7, enemy =>
        {
            // The ghost swaps melee for its own attack of strength 3, and charges at speed 4.
            Set(enemy.AddComponent<EnemyGhostAttack>(), "attackStrength", 3f);
            Set(enemy.GetComponent<EnemyGhostMovement>(), "chargingSpeed", 4f);
            enemy.GetComponent<Animator>().AddBehaviour<SMBOnFinishedPreparingToCharge>();
            enemy.GetComponent<Clips>().Add("charge", "SMBOnFinishedPreparingToCharge", 1);
        });
        Kind<EnemyGraffitiManController, EnemyGraffitiManAI, EnemyGraffitiManMovement>("GraffitiMan", 6, 1, 7, enemy =>
        {
            // Graffiti points at x -3, 0 and 3, on y -1.5.
            Set(enemy.GetComponent<EnemyGraffitiManMovement>(), "graffitiPoints", Enumerable.Range(0, 3).Select(i => Point("GraffitiPoint", enemyPrefabs.transform, 3 * i - 3, -1.5f)).ToArray());
            enemy.GetComponent<Animator>().AddBehaviour<SMBGraffitiAppeared>();
            enemy.GetComponent<Animator>().AddBehaviour<SMBGraffitiDisappear>();
            // One bool drives both clips. "disappear" starts when it turns true, "!disappear" when
            // it turns false, and each exits after 0.5 s.
            enemy.GetComponent<Clips>().Add("disappear", "SMBGraffitiDisappear", 0.5f).Add("!disappear", "SMBGraffitiAppeared", 0.5f);
        });
        var snake = Kind<LandEnemyController, LandEnemyAI, LandEnemyMovement>("Snake", 6, 1, 7, enemy =>
        {
            Set(enemy.AddComponent<EnemySnakeAttack>(), "attackStrength", 1f);
            // Snakes come from piles on top of the count.
            NotCounted(enemy);
        });
        // The pile falls as gravity would take it, until it lands.
        var pile = Drawn("SnakesPile", enemyPrefabs.transform);
        // The pile is given a downward speed of 4 at the start.
        pile.AddComponent<Rigidbody2D>().velocity = new Vector2(0, -4);
        pile.AddComponent<Animator>().AddBehaviour<SMBSnakesPileFallen>();
        pile.GetComponent<Animator>().AddBehaviour<SMBDeactivateOnExit>();
        // Two 0.5 s clips start on the same "fall" trigger. They exit SMBSnakesPileFallen and
        // SMBDeactivateOnExit one after the other, in list order.
        pile.AddComponent<Clips>().Add("fall", "SMBSnakesPileFallen", 0.5f).Add("fall", "SMBDeactivateOnExit", 0.5f);
        // The snake template is the one kind built just above.
        Set(pile.AddComponent<SnakesPile>(), "snakePrefabs", new[] { snake });
        var cover = Drawn("BasketCover", enemyPrefabs.transform);
        cover.AddComponent<BoxCollider2D>();
        cover.AddComponent<Rigidbody2D>();
        cover.AddComponent<ThrowableProjectile>();
        Kind<EnemyAcrobatController, EnemyAcrobatAI, EnemyAcrobatMovement>("Acrobat", 6, 60, 7, enemy =>
        {
            Set(enemy.GetComponent<EnemyAcrobatMovement>(), "snakesPilePrefab", pile);
            // The rotation center is a child, 3 above the acrobat's spawn position.
            Set(enemy.GetComponent<EnemyAcrobatMovement>(), "rotationCenter", Point("RotationCenter", enemy.transform, 0, 3));
            Set(enemy.GetComponent<EnemyAcrobatMovement>(), "acrobatAltitude", Point("AcrobatAltitude", enemyPrefabs.transform, 2, 0));
            Set(enemy.GetComponent<EnemyAcrobatController>(), "basketCoverPrefab", cover);
            // A state-less clip: 1 s after "swingWithSnakes", the Clips component sends
            // DropSnakes.
            enemy.GetComponent<Clips>().Add("swingWithSnakes", null, 1, message: "DropSnakes");
        });
        // Cannon men arrive with a cannon and are not counted.
        var cannonMan = Kind<EnemyCannonManController, EnemyCannonManAI, EnemyCannonManMovement>("CannonMan", 6, 1, 7, e => NotCounted(e));
        Kind<EnemyCannonController, EnemyCannonAI, LandEnemyMovement>("Cannon", 6, 1, 7, enemy =>
        {
            Set(enemy.GetComponent<EnemyCannonController>(), "cannonManPrefab", cannonMan);
            // Each cannon spawns two men.
            Set(enemy.GetComponent<EnemyCannonController>(), "cannonMenToSpawn", 2);
            foreach (var action in new[] { SMBCannon.CannonAction.Kaboomed, SMBCannon.CannonAction.Disappear })
                enemy.GetComponent<Animator>().AddBehaviour<SMBCannon>().action = action;
            // "kaboom" exits Kaboomed after 0.5 s, and "disappear" exits Disappear after 1 s.
            enemy.GetComponent<Clips>().Add("kaboom", "SMBCannon", 0.5f, "Kaboomed").Add("disappear", "SMBCannon", 1, "Disappear");
        });
        Kind<EnemyClownCarController, EnemyClownCarAI, LandEnemyMovement>("ClownCar", 6, 1, 7, enemy =>
        {
            // This reads kinds["Clown"], so Clown must be built before ClownCar.
            Set(enemy.GetComponent<EnemyClownCarController>(), "clownPrefab", kinds["Clown"]);
            Set(enemy.GetComponent<EnemyClownCarController>(), "clownsToSpawn", 2);
            enemy.GetComponent<Animator>().AddBehaviour<SMBClownCar>();
            // Both triggers enter and exit the same single SMBClownCar, each after 1 s.
            enemy.GetComponent<Clips>().Add("getoff", "SMBClownCar", 1).Add("canRepeat", "SMBClownCar", 1);
        });
        var dove = Kind<EnemyDoveController, EnemyDoveAI, EnemyDoveMovement>("Dove", 6, 1, 7, enemy =>
        {
            // The dove dives toward (-7, -2.5), the stage's center, with damage 2 at speed 5.
            Set(enemy.GetComponent<EnemyDoveMovement>(), "targetPoint", Point("DoveTarget", enemyPrefabs.transform, -7, -2.5f));
            Set(enemy.GetComponent<EnemyDoveMovement>(), "damage", 2f);
            Set(enemy.GetComponent<EnemyDoveMovement>(), "nosedivingSpeed", 5f);
            enemy.GetComponent<Animator>().AddBehaviour<SMBDoveNosedive>();
            enemy.GetComponent<Clips>().Add("attack", "SMBDoveNosedive", 0.5f);
        });

        // The bosses: the magician with his cards and tricks, Dracula with his bats.
        Kind<EnemyMagicianController, EnemyMagicianAI, EnemyMagicianMovement>("Magician", 30, 1, 50, enemy =>
        {
            // Four empty sprite slots for the magician's cards.
            Set(Drawn("Cards", enemy.transform).AddComponent<MagicianCards>(), "cards", new Sprite[4]);
            var charm = Drawn("Charm", enemyPrefabs.transform);
            charm.AddComponent<BoxCollider2D>();
            charm.AddComponent<EnemyCharmProjectile>();
            var tricks = enemy.AddComponent<EnemyMagicianAttacks>();
            Set(tricks, "charmProjectilePrefab", charm);
            // Fresh copies of the kept bunny and dove are marked not counted. The kinds' own
            // prefabs stay counted.
            Set(tricks, "bunnyPrefab", NotCounted(Object.Instantiate(bunny, enemyPrefabs.transform)));
            Set(tricks, "dovePrefab", NotCounted(Object.Instantiate(dove, enemyPrefabs.transform)));
            var clips = enemy.GetComponent<Clips>();
            foreach (var (trigger, action) in new[] { ("teleport", "TeleportStart"), ("bunny", "BunnySpawn"), ("dove", "DoveSpawn"), ("castSpell", "CastSpell") })
            {
                // One SMBMagicianActions per trick, told apart by "onExitAction". Each trigger's 1
                // s clip exits the behaviour matching its action.
                Set(enemy.GetComponent<Animator>().AddBehaviour<SMBMagicianActions>(), "onExitAction", action);
                clips.Add(trigger, "SMBMagicianActions", 1, action);
            }
        });
        Kind<DraculaController, DraculaAI, DraculaMovement>("Dracula", 1, 1, 50, enemy =>
        {
            // DestroyImmediate removes EnemyHealth at once, so DraculaHealth becomes the enemy's
            // only health part. Destroy would wait until the end of the frame.
            Object.DestroyImmediate(enemy.GetComponent<EnemyHealth>());
            Set(enemy.AddComponent<DraculaHealth>(), "maxHealthPoints", 1f);
            var controller = enemy.GetComponent<DraculaController>();
            // The bat is built through Kind, so "DraculaBat" is registered in kinds as well.
            Set(controller, "batPrefab", Kind<DraculaBatController, FlyingEnemyAI, DraculaBatMovement>("DraculaBat", 6, 1, 7, e => NotCounted(e)));
            // maxBatNumber is set directly to 3.
            controller.maxBatNumber = 3;
            enemy.GetComponent<Animator>().AddBehaviour<SMBDraculaTransformAppeardEnd>();
            enemy.GetComponent<Animator>().AddBehaviour<SMDraculaEndTransform>();
            // The appearance plays on enabling for 1.5 s. "transform" exits the end behaviour
            // after 1 s.
            enemy.GetComponent<Clips>().Add("", "SMBDraculaTransformAppeardEnd", 1.5f).Add("transform", "SMDraculaEndTransform", 1);
        });

        // The event waves hand their start to the events the GamePlay scene holds.
        foreach (var (name, gameEvent) in new[] { ("TrampEvent", typeof(GameEventTrampController)), ("PoliceEvent", typeof(PoliceEvent)) })
            kinds[name] = Obj(name, enemyPrefabs.transform).AddComponent(gameEvent).gameObject;
        EngineHost.FillPlaceholders(enemyPrefabs);
    }

    // An enemy kind, with what its kind adds to the parts every enemy has.
    static GameObject Kind<TController, TAI, TMovement>(string name, float health, float speed, int money, System.Action<GameObject> parts = null, bool melee = false)
        where TController : Component where TAI : Component where TMovement : Component
    {
        // Enemy without a parent builds a kept prefab.
        var enemy = Enemy<TController, TAI, TMovement>(name, health, speed, money);
        // Every enemy gets melee, and kinds without it drop it here. DestroyImmediate ensures the
        // parts step and any later lookup no longer see it.
        if (!melee) Object.DestroyImmediate(enemy.GetComponent<EnemyMeleeAttack>());
        parts?.Invoke(enemy);
        // Registration comes last, and a repeated name replaces the earlier prefab.
        return kinds[name] = enemy;
    }

    // An enemy that another brings in (a pile's snake, a cannon's man, a trick's creature, Dracula's bat, the dog
    // let loose), on top of the level's count.
    static GameObject NotCounted(GameObject enemy)
    {
        // Enemy adds exactly one EnemyDie, and its flag is switched off. The same object is
        // returned, so calls can be chained inline.
        enemy.GetComponent<Animator>().GetBehaviour<EnemyDie>().incrementGameManagerEnemiesKilled = false;
        return enemy;
    }

    /// <summary>
    /// Scarers keep melee, with health 6, speed 1 and money 7. EnemyWhoScares gets the scare type
    /// and the band member it targets.
    /// </summary>
    static void Scarer(string name, EnemyWhoScares.Type type, bandEnumerator.BandMembers member)
        => Kind<LandEnemyController, LandEnemyAI, LandEnemyMovement>(name, 6, 1, 7, enemy =>
        {
            var scares = enemy.AddComponent<EnemyWhoScares>();
            Set(scares, "type", type);
            Set(scares, "playerType", member);
        }, melee: true);

    /// <summary>
    /// The wave's Type, Count and Interval go in through Set by name.
    /// </summary>
    public static EnemyInformation Wave(GameObject prefab, int count, float interval, EnemyInformation.WaveType type = EnemyInformation.WaveType.Mobs)
    {
        var wave = new EnemyInformation { Prefab = prefab };
        Set(wave, "Type", type);
        Set(wave, "Count", count);
        Set(wave, "Interval", interval);
        return wave;
    }

    // An enemy of one kind, put together from the game's enemy components; EnemyDie sits on its death state.
    // Without a parent it is a prefab, kept across scenes.
    static GameObject Enemy<TController, TAI, TMovement>(string name, float health, float speed, int money, Transform parent = null)
        where TController : Component where TAI : Component where TMovement : Component
    {
        // The first kept enemy creates the holder. It is inactive, so its templates stay out of
        // FindObjectsOfType. It survives scene loads.
        if (parent == null && enemyPrefabs == null)
        {
            enemyPrefabs = Obj("EnemyPrefabs");
            enemyPrefabs.SetActive(false);
            Object.DontDestroyOnLoad(enemyPrefabs);
        }
        // With a parent, the enemy is a scene object; otherwise it goes under the kept holder.
        var enemy = Drawn(name, parent != null ? parent : enemyPrefabs.transform, GameSetting.TAG_ENEMY);
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>().AddBehaviour<EnemyDie>();
        // "die" has length 0: the death behaviour is entered and exited in the same Play that sees
        // the trigger.
        enemy.AddComponent<Clips>().Add("die", "EnemyDie", 0);
        enemy.AddComponent<EnemyCore>().money = money;
        Set(enemy.AddComponent<EnemyHealth>(), "maxHealthPoints", health);
        enemy.AddComponent<TController>();
        enemy.AddComponent<TAI>();
        // The speed argument lands in the movement's "startMoveSpeed".
        Set(enemy.AddComponent<TMovement>(), "startMoveSpeed", speed);
        // Melee defaults to strength 1 and speed 1. Kind removes it for kinds without melee.
        Set(enemy.AddComponent<EnemyMeleeAttack>(), "attackStrength", 1f);
        Set(enemy.GetComponent<EnemyMeleeAttack>(), "attackSpeed", 1f);
        enemy.AddComponent<EnemyRendererManager>();
        enemy.AddComponent<EnemyConstraintsAndRepelling>();
        Drawn(GameSetting.NAME_SHADOW_PREFAB, enemy.transform);
        var bar = Drawn(GameSetting.NAME_HEALTH_BAR, enemy.transform);
        bar.AddComponent<EnemyHealthGUI>();
        bar.AddComponent<HealthBarSmoothAnimation>();
        // Only kept prefabs go through FillPlaceholders here.
        if (parent == null) EngineHost.FillPlaceholders(enemy);
        return enemy;
    }

    // A musician on the stage, shooting its attacks from a point above it.
    static GameObject Musician<T>(string name, string key, Transform parent, float x, params GameObject[] attacks) where T : PlayerController
    {
        var musician = Drawn(name, parent);
        // All musicians stand on y -1.5.
        musician.transform.position = new Vector3(x, -1.5f);
        musician.AddComponent<BoxCollider2D>();
        musician.AddComponent<Animator>().AddBehaviour<SMBGotBrave>();
        musician.AddComponent<PlayerCharmEffect>();
        var controller = musician.AddComponent<T>();
        musician.AddComponent<PlayerScare>();
        // Point places in world coordinates, so the shoot point is (x, -0.5), one above the
        // musician.
        Set(controller, "pointShoot", Point("PointShoot", musician.transform, x, -0.5f));
        Set(controller, "keyMusician", key);
        Set(controller, "attacksList", attacks.ToList());
        return musician;
    }

    // A musician's shot: a body that flies up, with the renderer and particles it reaches in its children; its
    // animator's dissolve (after a hit) puts it away.
    static GameObject Projectile<T>(string name, Transform parent, float damage, string tag) where T : Projectile
    {
        // The shot itself has no SpriteRenderer. Its look and particles sit on the "Look" child.
        var shot = Obj(name, parent, tag);
        shot.AddComponent<BoxCollider2D>();
        shot.AddComponent<Animator>().AddBehaviour<SMBDeactivateOnExit>();
        // After the dissolve trigger, SMBDeactivateOnExit exits 0.5 s later.
        shot.AddComponent<Clips>().Add(GameSetting.ANIMATOR_NOTE_DISSOLVE, "SMBDeactivateOnExit", 0.5f);
        var look = Drawn("Look", shot.transform);
        look.AddComponent<ParticleSystem>();
        Set(shot.AddComponent<T>(), "damage", damage);
        // Every shot flies at 15 with the damage passed in.
        Set(shot.GetComponent<T>(), "projectileVelocity", 15f);
        return shot;
    }

    // A skill's icon with its cooldown overlay, which runs first when the level starts; a tap skill acts on a press.
    static T Skill<T>(string name, Transform parent) where T : Skill
    {
        var button = Btn(name, parent);
        // Hidden until the UI manager places the skill in a slot.
        button.gameObject.SetActive(false);
        var skill = With<T>(button);
        skill.skillButton = button;
        // Drag skills implement IBeginDragHandler and get no click handler. Only tap skills call
        // ActivateSkill on a press.
        if (!(skill is IBeginDragHandler)) On(button, skill, "ActivateSkill");
        Set(skill, "skillName", name);
        var cooldown = Img("Cooldown", button.transform);
        var animation = With<SkillCooldownAnimation>(cooldown);
        Set(animation, "skillCircle", Animated("SkillCircle", button.transform));
        // Every cooldown lasts 10.
        Set(animation, "fullTimeOfCooldown", 10f);
        Set(skill, "cooldownObject", cooldown.gameObject);
        return skill;
    }

    // What a drag skill drops on the field; its DragAndDrop part checks where.
    static GameObject Dropped<T>(string name, Transform parent) where T : DragAndDropBase
    {
        var item = Drawn(name, parent);
        item.AddComponent<BoxCollider2D>();
        item.AddComponent<AudioSource>();
        item.AddComponent<T>();
        return item;
    }

    // A pause or result table, as the scene holds it hidden: clear, not interactable, letting touches through.
    static CanvasFader Table(string name, Transform parent)
    {
        var group = Faded(Img(name, parent)).GetComponent<CanvasGroup>();
        group.alpha = 0;
        // Setting interactable and blocksRaycasts to false together lets touches pass through a
        // hidden table.
        group.interactable = group.blocksRaycasts = false;
        return group.GetComponent<CanvasFader>();
    }

    static Transform Point(string name, Transform parent, float x, float y)
    {
        var point = Obj(name, parent).transform;
        // This sets the world position, not the local one, so the parent's offset at creation does
        // not shift it.
        point.position = new Vector3(x, y);
        return point;
    }

    static GameObject Drawn(string name, Transform parent, string tag = null)
    {
        var go = Obj(name, parent, tag);
        // A SpriteRenderer with no sprite assigned here.
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    // Blank art, named by list and index, for every sprite list of a component, as long as the longest index read.
    static void SpriteLists(Component c)
    {
        // Only non-public instance fields of exactly List<Sprite> are filled, each with five
        // blanks named after the field plus an index 0 to 4.
        foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .Where(f => f.FieldType == typeof(List<Sprite>)))
            Set(c, f.Name, Enumerable.Range(0, 5).Select(i => Art(f.Name + i)).ToList());
    }
}
