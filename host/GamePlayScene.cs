// The GamePlay scene: camera, stage and barriers, the band, the managers, the UI and the prefabs
// they spawn, built under one inactive root and woken together as a loaded scene is.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    // Enemy prefabs outlive scenes, as assets do: the waves in Data point at them.
    static GameObject enemyPrefabs, bunny, clown, tutorialLady;

    static void GamePlay()
    {
        if (Data.instance == null)
        {
            // Loaded directly, with no map before it: level 1 and the same small waves for every level.
            Add<Data>("Data").CurrentPlayedLevel = 1;
            Data.instance.Waves = LevelWaves(1);
            Unlock.cachedWaves = new List<EnemyInformation>[GameSetting.NUMBER_OF_LEVELS];
            for (int i = 0; i < Unlock.cachedWaves.Length; i++) Unlock.cachedWaves[i] = LevelWaves(i);
        }
        if (SoundManager.instance == null) { var sound = Obj("SoundManager"); sound.AddComponent<AudioSource>(); sound.AddComponent<SoundManager>(); }
        var ads = AddsController.instance != null ? AddsController.instance : Add<AddsController>("AddsController");

        var root = Obj("GamePlay");
        root.SetActive(false);
        var t = root.transform;
        var prefabs = Obj("Prefabs", t).transform;
        prefabs.gameObject.SetActive(false);

        var camera = Obj("Main Camera", t, "MainCamera").AddComponent<Camera>();
        camera.orthographicSize = 5;
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<AudioListener>();
        camera.gameObject.AddComponent<CameraShakeEffect>();
        Add<EventSystem>("EventSystem", t);
        Obj("Background", t, "Background").AddComponent<BoxCollider2D>();

        // Stage and barriers, with the parts whose sprites show the damage.
        var stage = Drawn("Stage", t, "Stage").AddComponent<Stage>();
        stage.transform.position = new Vector3(-7, -2.5f);
        stage.gameObject.AddComponent<BoxCollider2D>();
        Drawn("StageBack", stage.transform).AddComponent<Animator>();
        Drawn("LED", stage.transform.Find("StageBack"));
        Drawn("SpeakerRight", stage.transform);
        Drawn("SpeakerLeft", stage.transform);
        var lights = Obj("StageLights", stage.transform).transform;
        foreach (var lamp in new[] { "FirstLamp", "SecondLamp", "ThirdLamp", "LampsHolderFirst", "LampsHolderSecond" })
            Set(stage, char.ToLower(lamp[0]) + lamp.Substring(1) + (lamp.StartsWith("Lamps") ? "" : "OnStage"), Drawn(lamp, lights));
        foreach (var list in new[] { "spriteHometownStageDestructionLevels", "spriteHometownStageElementsDestruction", "spriteDestroyedLamps",
            "spriteCemeteryStageDestructionLevels", "spriteCemeteryStageElementsDestruction", "spriteCircusStageDestructionLevels",
            "spriteCircusStageElementsDestruction", "spritesCircusDestroyedLamps", "spriteCircusLamps", "spriteCityStageDestructionLevels",
            "spriteCityStageElementsDestruction", "spritesCityLamps", "spritesCityDestroyedLamps" })
            Set(stage, list, Sprites(5));
        var barriers = Drawn("Barriers", t, "Barriers");
        barriers.SetActive(false);
        barriers.transform.position = new Vector3(-5, -2.5f);
        barriers.AddComponent<BoxCollider2D>();
        Set(barriers.AddComponent<Barriers>(), "levelOfDestroySprites", Sprites(3));
        Set(stage, "barriers", barriers);

        // Enemies come from the right, along these lanes, and stay within the constraints.
        var enemiesManager = Add<EnemiesManager>("EnemiesManager", t);
        var lanes = new List<Transform>();
        for (int i = 0; i < 4; i++) lanes.Add(Point("SpawnPoint" + i, enemiesManager.transform, 9.5f, -1.5f - i));
        Set(enemiesManager, "spawnPoints", lanes);
        var bounds = Add<SceneConstraints>("SceneConstraints", t);
        bounds.upperConstraint = Point("Upper", bounds.transform, 0, -1);
        bounds.lowerConstraint = Point("Lower", bounds.transform, 0, -4.8f);
        bounds.leftConstraint = Point("Left", bounds.transform, -9, 0);
        bounds.rightConstraint = Point("Right", bounds.transform, 10, 0);

        // The band: each musician's controller with the projectiles it pools.
        var note = Projectile<Projectile>("Note", prefabs);
        Set(note, "damage", 1f);
        var critical = Obj("CriticalHit", prefabs);
        critical.AddComponent<CriticalHit>();
        Set(note, "criticalHitAnimation", critical.transform);
        var heart = Drawn("Heart", prefabs);
        heart.AddComponent<BoxCollider2D>();
        heart.AddComponent<HeartProjectile>();
        var drum = Projectile<DrummerProjectile>("DrumShot", prefabs);
        Set(drum, "damage", 3f);
        var bubble = Drawn("Bubble", prefabs);
        bubble.AddComponent<BoxCollider2D>();
        bubble.AddComponent<Animator>().AddBehaviour<BubbleProjectileAppearsSMB>();
        bubble.AddComponent<BubbleProjectile>();
        var n = note.gameObject;
        var guitarist = Musician<PlayerController>("Guitarist", GameSetting.GUITARIST, t, -7, n, n, n, n, heart);
        var bassist = Musician<PlayerController>("Bassist", GameSetting.BASSIST, t, -8, n, n, n, n, n);
        var drummer = Musician<DrummerController>("Drummer", GameSetting.DRUMMER, t, -6, drum.gameObject, bubble);
        var vocalist = Musician<VocalistController>("Vocalist", GameSetting.VOCALIST, t, -5, n, n);
        vocalist.gameObject.tag = "vocalist";
        guitarist.gameObject.AddComponent<AudioSource>();
        Set(guitarist.gameObject.AddComponent<QuadraticMovement>(), "point1", guitarist.transform);
        var crowdDive = guitarist.gameObject.AddComponent<CrowdDive>();
        crowdDive.guitar = Drawn("Guitar", guitarist.transform).GetComponent<SpriteRenderer>();
        crowdDive.backCoordinate = Obj("BackCoordinate", guitarist.transform).transform;
        foreach (var action in new[] { SMBCrowdDiver.CrowdDiverAction.StartFlying, SMBCrowdDiver.CrowdDiverAction.ComingBack })
            Set(guitarist.GetComponent<Animator>().AddBehaviour<SMBCrowdDiver>(), "crowdDiverAction", action);
        var settings = Add<GameSetting>("GameSetting", t);
        Set(settings, "musiciansList", new List<GameObject> { guitarist.gameObject, bassist.gameObject, drummer.gameObject, vocalist.gameObject });

        // Managers.
        var managers = Obj("Managers", t);
        var gameManager = managers.AddComponent<GameManager>();
        managers.AddComponent<BandExperienceAgent>();
        managers.AddComponent<Cheats>();
        managers.AddComponent<AchievementsManager>();
        managers.AddComponent<AchievementsNotification>();
        var butterflies = managers.AddComponent<ButterflyManager>();
        var butterfly = Drawn("Butterfly", prefabs);
        butterfly.AddComponent<Animator>();
        butterfly.AddComponent<BoxCollider2D>();
        var flyingArea = Obj(GameSetting.NAME_BUTTERFLY_FLYING_AREA, t).AddComponent<BoxCollider2D>();
        flyingArea.size = new Vector2(6, 2);
        var butterflySpawn = Point(GameSetting.NAME_BUTTERFLY_SPAWN_POINT, t, -9, 3);
        butterflySpawn.gameObject.AddComponent<BoxCollider2D>();
        Set(butterfly.AddComponent<Butterfly>(), "flyingArea", flyingArea);
        Set(butterfly.GetComponent<Butterfly>(), "spawnPoint", butterflySpawn);
        Set(butterflies, "butterflyPrefab", butterfly);
        Set(butterflies, "zombieButterflyPrefab", butterfly);
        Set(butterflies, "butterflySpawnPosition", butterflySpawn);

        // The screen: bars, texts, result tables and the pause menu.
        var canvas = Obj("Canvas", t).transform;
        var ui = canvas.gameObject.AddComponent<GameUIManager>();
        var uiController = canvas.gameObject.AddComponent<GameUIController>();
        var moneyText = UI<Text>("MoneyText", canvas);
        moneyText.gameObject.AddComponent<Animator>();
        Set(ui, "moneyText", moneyText);
        Set(ui, "starsSpriteList", Sprites(3));
        Set(ui, "bonusDiamondsSpritesList", Sprites(1));
        Set(ui, "adsController", ads);
        Set(ui, "tableGameOverFader", Fader("GameOverTable", canvas));
        var winTable = Fader("WinTable", canvas);
        Set(ui, "tableWinFader", winTable);
        winTable.gameObject.AddComponent<LevelClearedFillLabels>();
        Set(uiController, "tablePause", Fader("PauseTable", canvas));
        Set(uiController, "draculaSmog", Drawn("DraculaSmog", t));
        // The tramp of the day and city stages sleeps on his bench until his event wakes him.
        var trampEvent = Obj("Tramp", t);
        trampEvent.AddComponent<GameEventTrampController>();
        Set(uiController, "tramp", trampEvent);
        Drawn("TrampCloud", trampEvent.transform).AddComponent<TrampCloudController>();
        var tramp = Enemy<EnemyTrampController, EnemyTrampAI, EnemyTrampMovement>("TrampEnemy", 10, 1, 20, trampEvent.transform);
        tramp.transform.position = new Vector3(7, -1.2f);
        tramp.GetComponent<Animator>().GetBehaviour<EnemyDie>().incrementGameManagerEnemiesKilled = false;
        foreach (var state in new[] { SMBTramp.Type.WakeUp, SMBTramp.Type.Walking, SMBTramp.Type.GoingToBench, SMBTramp.Type.SetSleeping })
            tramp.GetComponent<Animator>().AddBehaviour<SMBTramp>().type = state;
        Set(tramp.AddComponent<TrampRendererManager>(), "renderers", new[] { Drawn("Body", tramp.transform) });
        var trampMovement = tramp.GetComponent<EnemyTrampMovement>();
        var walkArea = Obj("TrampWalkArea", trampEvent.transform).AddComponent<BoxCollider2D>();
        walkArea.transform.position = new Vector3(2, -3);
        walkArea.size = new Vector2(8, 3);
        Set(trampMovement, "extents", walkArea);
        Set(trampMovement, "upperCoordinate", Point("TrampUpper", trampEvent.transform, 2, -1.2f));
        Set(trampMovement, "benchCoordinate", Point("TrampBench", trampEvent.transform, 7, -1.2f));
        var countdown = UI<Image>("CountToStart", canvas);
        countdown.gameObject.SetActive(false);
        Set(uiController, "countToStartPanel", countdown);
        Set(managers.GetComponent<Cheats>(), "countDownPanel", countdown.gameObject);
        var agent = managers.GetComponent<BandExperienceAgent>();
        foreach (var info in new[] { "bandLevelIncrementInfoLevelCleared", "bandLevelIncrementInfoGameOver" })
        {
            var image = UI<Image>(info, canvas);
            image.gameObject.AddComponent<Animator>();
            image.gameObject.SetActive(false);
            Set(agent, info, image);
        }
        var starsInfo = Obj("StarsInfo", canvas);
        starsInfo.AddComponent<Animator>();
        Set(gameManager, "starsInfo", starsInfo);
        Set(gameManager, "stageObject", stage.gameObject);
        Set(gameManager, "vocalistObject", vocalist.gameObject);
        foreach (var button in new[] { "winReplayButton", "winNextLevelButton", "winMenuButton", "overReplayButton", "overNextLevelButton", "overMenuButton" })
        {
            var go = UI<Button>(button, canvas).gameObject;
            go.AddComponent<Canvas>();
            go.AddComponent<GraphicRaycaster>();
            Set(gameManager, button, go);
        }
        foreach (var hidden in new[] { "blockingPanel", "replayMovingArrow", "nextLevelMovingArrow", "goToMapMovingArrow" })
        {
            var go = Obj(hidden, canvas);
            go.SetActive(false);
            Set(gameManager, hidden, go);
        }

        // Skills: hidden until GameUIManager puts the equipped ones into the three slots.
        var slots = new List<Button>();
        for (int i = 0; i < SkillsContainer.SKILL_SLOTS_NUMBER; i++) slots.Add(UI<Button>("SkillSlot" + i, canvas));
        Set(ui, "SkillsInventorySlots", slots);
        var nachos = Skill<NachosSkill>("NACHOS", canvas);
        var nachosPrefab = Drawn("Nachos", prefabs);
        nachosPrefab.AddComponent<AudioSource>();
        nachosPrefab.AddComponent<BoxCollider2D>();
        nachosPrefab.AddComponent<Nachos>();
        Set(nachos, "nachosPrefab", nachosPrefab);
        var drops = new List<Transform>();
        for (int i = 0; i < 3; i++) drops.Add(Point("NachosSpawn" + i, nachos.transform, -2 + 4 * i, 6));
        Set(nachos, "spawnPoints", drops);
        var yamatoSkill = Skill<YamatoSkill>("YAMATO", canvas);
        var yamato = Obj("Yamato", t);
        yamato.SetActive(false);
        yamato.transform.position = new Vector3(2, 8);
        yamato.AddComponent<Animator>();
        yamato.AddComponent<AudioSource>();
        Set(yamato.AddComponent<Yamato>(), "stopPoint", Point("YamatoStop", t, 2, -2.5f));
        Set(yamatoSkill, "yamato", yamato);
        var sonic = Skill<SonicWaveSkill>("SONIC_WAVE", canvas);
        var orb = Drawn("SonicOrb", prefabs);
        orb.AddComponent<Rigidbody2D>();
        orb.AddComponent<BoxCollider2D>();
        orb.AddComponent<SonicWaveProjectile>();
        var arrow = Drawn("SonicArrow", prefabs);
        Set(arrow.AddComponent<SonicWave>(), "orbWaveProjectile", orb);
        Set(sonic, "sonicWaveAttackPrefab", arrow);
        Set(sonic, "startArrowPosition", guitarist.transform);
        var autographer = Skill<AutographerSkill>("AUTOGRAPHER", canvas);
        var autograph = Dropped<DragAndDropAutograph>("Autograph", prefabs);
        Set(autograph.AddComponent<QuadraticMovement>(), "point1", autograph.transform);
        autograph.AddComponent<Autograph>();
        Set(autographer, "autographPrefab", autograph);
        var thunder = Skill<ThunderCloudSkill>("THUNDER_CLOUD", canvas);
        Set(thunder, "thunderCloudPrefab", Dropped<DragAndDropThunderCloud>("ThunderCloud", prefabs));
        var bolt = Obj("ThunderBolt", prefabs);
        bolt.AddComponent<BoxCollider2D>();
        bolt.AddComponent<ThunderBolt>();
        Set(thunder, "thunderCloudAnimationPrefab", bolt);
        var crowdDiveSkill = Skill<CrowdDiveSkill>("CROWD_DIVER", canvas);
        Set(crowdDiveSkill, "spot", Dropped<DragAndDropCrowdDiver>("CrowdDiveSpot", prefabs));
        var pentagramSkill = Skill<PentagramSkill>("PENTAGRAM", canvas);
        var pentagram = Dropped<DragAndDropPentagram>("Pentagram", prefabs);
        var flame = Drawn("PentagramFlame", prefabs);
        flame.AddComponent<Animator>().AddBehaviour<OnPentagramFlameExitSMB>();
        flame.AddComponent<PentagramFlame>();
        Set(pentagram.AddComponent<Pentagram>(), "fireEffectPrefab", flame);
        Set(pentagramSkill, "pentagramPrefab", pentagram);
        var gateSkill = Skill<GateSkill>("THE_GATES", canvas);
        var gate = Dropped<DragAndDropBarriers>("Gate", prefabs);
        gate.tag = "Barriers";
        var gateBarriers = gate.AddComponent<Barriers>();
        Set(gateBarriers, "isSpecialSkill", true);
        Set(gateBarriers, "levelOfDestroySprites", Sprites(3));
        Set(gateSkill, "newGate", gate);
        Set(ui, "skills", new List<Skill> { nachos, yamatoSkill, sonic, autographer, thunder, crowdDiveSkill, pentagramSkill, gateSkill });

        // The first level's tutorial, driven by its animator's state behaviours.
        var tutorial = Obj("Tutorial", canvas);
        var tutorialManager = Add<TutorialManager>("TutorialManager", tutorial.transform);
        var tutorialAnimator = tutorialManager.gameObject.AddComponent<Animator>();
        tutorialAnimator.AddBehaviour<TutorialStartSMB>();
        tutorialAnimator.AddBehaviour<TutorialAttackTipSMB>();
        tutorialAnimator.AddBehaviour<TutorialShootSMB>();
        tutorialAnimator.AddBehaviour<TutorialFinishShootingSMB>();
        tutorialAnimator.AddBehaviour<TutorialSkillsStart>();
        tutorialAnimator.AddBehaviour<TutorialHowToSkillsSMB>();
        tutorialAnimator.AddBehaviour<SMBCanUseSkill>();
        tutorialAnimator.AddBehaviour<TutorialSkillAction>();
        tutorialAnimator.AddBehaviour<TutorialSkillReadyToUseSMB>();
        tutorialAnimator.AddBehaviour<SkillUSageStartSMB>();
        tutorialAnimator.AddBehaviour<TutorialGoodJobSMB>();
        tutorialAnimator.AddBehaviour<TutorialFinishSMB>();
        var cloudText = Fader("TutorialText", tutorial.transform).gameObject.AddComponent<Text>();
        Set(tutorialManager, "textField", cloudText);
        Set(tutorialManager, "nachosSkill", nachos);
        Set(tutorialManager, "nachosCooldown", nachos.transform.Find("Cooldown").GetComponent<SkillCooldownAnimation>());
        Set(tutorialManager, "skillSlotToLock", slots[0]);

        EngineHost.FillPlaceholders(root);
        root.SetActive(true);
    }

    // The waves a level hands to GamePlay: bunnies, then clowns; the first level opens with the tutorial's lady.
    public static List<EnemyInformation> LevelWaves(int level)
    {
        if (bunny == null)
        {
            bunny = Enemy<EnemyBunnyController, LandEnemyAI, EnemyBunnyMovement>("Bunny", 3, 0.8f, 5);
            bunny.GetComponent<Animator>().AddBehaviour<SMBBunnyWalking>();
            var heart = Drawn("HeartEffect", bunny.transform);
            heart.SetActive(false);
            Set(bunny.AddComponent<EnemyHeartEffect>(), "heartEffectSprite", heart);
            clown = Enemy<EnemyClownController, LandEnemyAI, LandEnemyMovement>("Clown", 5, 0.6f, 10);
            clown.GetComponent<LandEnemyAI>().canBeCaughtInBubble = true;
            tutorialLady = Object.Instantiate(bunny, enemyPrefabs.transform);
            tutorialLady.name = "TutorialLady";
            tutorialLady.AddComponent<TutorialEnemy>();
        }
        var waves = new List<EnemyInformation> { Wave(bunny, 3, 15), Wave(clown, 2, 20) };
        if (level == 0) waves.Insert(0, Wave(tutorialLady, 1, 30));
        return waves;
    }

    public static EnemyInformation Wave(GameObject prefab, int count, float interval)
    {
        var wave = new EnemyInformation { Prefab = prefab };
        Set(wave, "Count", count);
        Set(wave, "Interval", interval);
        return wave;
    }

    // An enemy of one kind, put together from the game's enemy components; EnemyDie sits on its death state.
    // Without a parent it is a prefab, kept across scenes.
    public static GameObject Enemy<TController, TAI, TMovement>(string name, float health, float speed, int money, Transform parent = null)
        where TController : Component where TAI : Component where TMovement : Component
    {
        if (parent == null && enemyPrefabs == null)
        {
            enemyPrefabs = Obj("EnemyPrefabs");
            enemyPrefabs.SetActive(false);
            Object.DontDestroyOnLoad(enemyPrefabs);
        }
        var enemy = Drawn(name, parent != null ? parent : enemyPrefabs.transform, "enemy");
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Animator>().AddBehaviour<EnemyDie>();
        enemy.AddComponent<EnemyCore>().money = money;
        Set(enemy.AddComponent<EnemyHealth>(), "maxHealthPoints", health);
        enemy.AddComponent<TController>();
        enemy.AddComponent<TAI>();
        Set(enemy.AddComponent<TMovement>(), "startMoveSpeed", speed);
        Set(enemy.AddComponent<EnemyMeleeAttack>(), "attackStrength", 1f);
        Set(enemy.GetComponent<EnemyMeleeAttack>(), "attackSpeed", 1f);
        enemy.AddComponent<EnemyRendererManager>();
        enemy.AddComponent<EnemyConstraintsAndRepelling>();
        Drawn(GameSetting.NAME_SHADOW_PREFAB, enemy.transform);
        var bar = Drawn(GameSetting.NAME_HEALTH_BAR, enemy.transform);
        bar.AddComponent<EnemyHealthGUI>();
        bar.AddComponent<HealthBarSmoothAnimation>();
        if (parent == null) EngineHost.FillPlaceholders(enemy);
        return enemy;
    }

    // A musician on the stage, shooting its attacks from a point above it.
    static T Musician<T>(string name, string key, Transform parent, float x, params GameObject[] attacks) where T : PlayerController
    {
        var musician = Drawn(name, parent);
        musician.transform.position = new Vector3(x, -1.5f);
        musician.AddComponent<BoxCollider2D>();
        musician.AddComponent<Animator>().AddBehaviour<SMBGotBrave>();
        musician.AddComponent<PlayerCharmEffect>();
        var controller = musician.AddComponent<T>();
        musician.AddComponent<PlayerScare>();
        Set(controller, "pointShoot", Point("PointShoot", musician.transform, x, -0.5f));
        Set(controller, "keyMusician", key);
        Set(controller, "attacksList", new List<GameObject>(attacks));
        return controller;
    }

    // A musician's note: a body that flies up, with the renderer, particles and animator it reaches in its children.
    static T Projectile<T>(string name, Transform parent) where T : Projectile
    {
        var shot = Obj(name, parent);
        shot.AddComponent<Rigidbody2D>();
        shot.AddComponent<BoxCollider2D>();
        var look = Drawn("Look", shot.transform);
        look.AddComponent<ParticleSystem>();
        look.AddComponent<Animator>();
        return shot.AddComponent<T>();
    }

    // A skill's icon with its cooldown overlay, which runs first when the level starts.
    static T Skill<T>(string name, Transform parent) where T : Skill
    {
        var skill = UI<Button>(name, parent).gameObject;
        skill.SetActive(false);
        var component = skill.AddComponent<T>();
        component.skillButton = skill.GetComponent<Button>();
        Set(component, "skillName", name);
        var cooldown = UI<Image>("Cooldown", skill.transform).gameObject;
        var circle = Obj("SkillCircle", skill.transform);
        circle.AddComponent<Animator>();
        var animation = cooldown.AddComponent<SkillCooldownAnimation>();
        Set(animation, "skillCircle", circle);
        Set(animation, "fullTimeOfCooldown", 10f);
        Set(component, "cooldownObject", cooldown);
        return component;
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

    static Transform Point(string name, Transform parent, float x, float y)
    {
        var point = Obj(name, parent).transform;
        point.position = new Vector3(x, y);
        return point;
    }

    static GameObject Drawn(string name, Transform parent, string tag = null)
    {
        var go = Obj(name, parent, tag);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static T UI<T>(string name, Transform parent) where T : Component
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        return go.AddComponent<T>();
    }

    static CanvasFader Fader(string name, Transform parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<CanvasGroup>().alpha = 0;
        return go.AddComponent<CanvasFader>();
    }

    static List<Sprite> Sprites(int count)
    {
        return new List<Sprite>(new Sprite[count]);
    }
}
