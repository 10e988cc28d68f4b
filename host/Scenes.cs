// The engine's scene loading, done by hand: each builder creates the objects of one scene
// and wires them as the scene file would; missing art and content become blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Contracts;
using Leaderboards;
using UnityEngine;
using UnityEngine.UI;
using WheelOfFortune;

public static partial class Scenes
{
    public static void Register()
    {
        // These names must match the ones loaded through SceneManager.LoadScene, such as
        // "MainMenu" loaded at start.
        EngineHost.RegisterScene("MainMenu", MainMenu);
        EngineHost.RegisterScene("Map", Map);
        EngineHost.RegisterScene("GamePlay", GamePlay);
    }

    // A new object, optionally under a parent and with a tag.
    static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        // The parent is set only when given, otherwise the object is a root. The tag is set only
        // when given.
        if (parent != null) go.transform.SetParent(parent);
        if (tag != null) go.tag = tag;
        return go;
    }

    // A new object holding one component.
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        // The new object takes the given name and gets exactly this one component, which is
        // returned.
        return Obj(name, parent).AddComponent<T>();
    }

    static void Set(object target, string field, object value)
    {
        // Fields are named as strings, so each name must match the component's field exactly. This
        // is how the builders fill private serialized references.
        EngineHost.SetField(target, field, value);
    }

    #region Helpers of the menu and map builders

    // A scene's root object: built inactive and woken when the whole scene stands (Awake and OnEnable
    // then find every object, as after the engine's scene loading).
    static readonly List<GameObject> roots = new List<GameObject>();

    static Transform Root(string name)
    {
        // Roots start inactive, so none of their components wake before WakeRoots.
        var go = Obj(name);
        go.SetActive(false);
        roots.Add(go);
        return go.transform;
    }

    static void WakeRoots()
    {
        // Placeholders are filled in every root before any root is activated. No component then
        // wakes while another root still has blank references. Roots wake in the order they were
        // created, and the list is emptied for the next scene.
        foreach (var root in roots) EngineHost.FillPlaceholders(root);
        foreach (var root in roots) root.SetActive(true);
        roots.Clear();
    }

    // An object that keeps itself across scene loads (DontDestroyOnLoad in its Awake): built by the
    // first scene that holds it only.
    static T Kept<T>(Action<T> wire = null) where T : Component
    {
        // An instance left from an earlier scene load is returned as is, so "wire" runs only on
        // the first build.
        var kept = UnityEngine.Object.FindObjectOfType<T>();
        if (kept != null) return kept;
        var go = Obj(typeof(T).Name);
        // The object is built inactive so "wire" and placeholder filling happen before its
        // components wake. SoundManager, for example, already holds its AudioSource then.
        go.SetActive(false);
        kept = go.AddComponent<T>();
        wire?.Invoke(kept);
        EngineHost.FillPlaceholders(go);
        go.SetActive(true);
        return kept;
    }

    static GameObject Panel(string name, Transform parent)
    {
        // A panel is an Image object that starts hidden until a button or handler shows it.
        var go = Img(name, parent).gameObject;
        go.SetActive(false);
        return go;
    }

    static Image Img(string name, Transform parent, Sprite sprite = null)
    {
        var image = Add<Image>(name, parent);
        // The sprite may be null, for instance when Art finds no resource.
        image.sprite = sprite;
        return image;
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static T With<T>(Component c) where T : Component
    {
        // The component goes onto the same object as c, not a new one.
        return c.gameObject.AddComponent<T>();
    }

    static GameObject Animated(string name, Transform parent, bool active = true)
    {
        var go = Obj(name, parent);
        // Animated objects carry an Animator and are active unless "active" is false.
        go.AddComponent<Animator>();
        go.SetActive(active);
        return go;
    }

    static Sprite Art(string name)
    {
        // Resources.Load returns null for a missing resource, so the cast yields a null sprite.
        return (Sprite)Resources.Load("Sprites/" + name);
    }

    // What a button calls when pressed, as the onClick list of the scene file holds it.
    public struct Wiring
    {
        /// <summary>
        /// The button whose onClick list this entry belongs to. Entries whose button was destroyed
        /// compare as null and are dropped.
        /// </summary>
        public Button button;
        public UnityEngine.Object target;
        /// <summary>
        /// Stored as "TypeName.Method", using the target's runtime type name; Press and ButtonsFor
        /// match on this exact text.
        /// </summary>
        public string handler;
        /// <summary>
        /// When set, this runs instead of reflecting the method named in "handler", which lets a
        /// wiring pass fixed arguments.
        /// </summary>
        public Action call;
    }

    /// <summary>
    /// Static, so it outlives scene loads; stale entries are pruned by On and skipped by Wired.
    /// </summary>
    static readonly List<Wiring> wirings = new List<Wiring>();

    public static IEnumerable<Wiring> ButtonsFor(string handler)
    {
        // Matching is exact and case-sensitive on the "TypeName.Method" text.
        return Wired().Where(w => w.handler == handler);
    }

    public static IEnumerable<Wiring> OnButton(Button button)
    {
        // Gives all of one button's handlers in the order they were wired, copies' derived wirings
        // included.
        return Wired().Where(w => w.button == button);
    }

    // The wirings, and those of each copy of a wired prefab (Instantiate names it "(Clone)"): the copy's
    // button calls the copy's own components.
    static IEnumerable<Wiring> Wired()
    {
        // Copies are found once per enumeration, by the "(Clone)" suffix Instantiate gives them.
        var copies = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name.EndsWith("(Clone)")).ToList();
        foreach (var w in wirings.Where(w => w.button != null).ToList())
        {
            yield return w;
            foreach (var copy in copies.Where(b => b.name == w.button.name + "(Clone)"))
            {
                // Only a target sitting on the button's own object is swapped for the copy's
                // component of the same type. For example, a cloned NoteInBubble's button calls
                // that clone's own BubblePopMinigame. Any other target stays shared. The call is
                // not copied, so copies always reach their handler by reflection.
                var own = w.target is Component c && c.gameObject == w.button.gameObject ? copy.GetComponents<Component>().First(x => x.GetType() == c.GetType()) : null;
                yield return new Wiring { button = copy, handler = w.handler, target = own ?? w.target };
            }
        }
    }

    // Whether a touch reaches the button: shown, interactable and not blocked.
    public static bool Pressable(Button button)
    {
        // All three conditions must hold for Press to use the button.
        return button.gameObject.activeInHierarchy && button.interactable && !Blocked(button.transform);
    }

    // A touch does not reach what lies under a canvas whose raycaster is off, or under a canvas group that
    // is not interactable or lets touches through (a table faded out).
    public static bool Blocked(Transform t)
    {
        // The walk starts at the object itself and climbs to its root.
        for (; t != null; t = t.parent)
        {
            var raycaster = t.GetComponent<GraphicRaycaster>();
            var group = t.GetComponent<CanvasGroup>();
            // The condition groups as (raycaster present and disabled) or (group present, enabled,
            // and either not interactable or not blocking raycasts).
            if (raycaster != null && !raycaster.enabled || group != null && group.enabled && (!group.interactable || !group.blocksRaycasts)) return true;
            // An enabled group that ignores parent groups ends the walk after its own check, so
            // nothing above it is tested.
            if (group != null && group.enabled && group.ignoreParentGroups) break;
        }
        return false;
    }

    static Button Btn(string name, Transform parent, UnityEngine.Object target = null, string method = null, Action call = null)
    {
        // The Image doubles as the button's graphic and as its touch target.
        var image = Img(name, parent);
        var button = With<Button>(image);
        button.image = image;
        // The button is wired only when a target is given. Buttons built without one get their
        // handlers through On later, or none at all.
        if (target != null) On(button, target, method, call);
        return button;
    }

    static void On(Button button, UnityEngine.Object target, string method, Action call = null)
    {
        // Destroyed buttons compare as null, and pruning them here keeps the list from growing
        // with each scene load.
        wirings.RemoveAll(w => w.button == null);
        // Calling On again for the same button adds another handler; Press runs them all on one
        // touch.
        wirings.Add(new Wiring { button = button, target = target, handler = target.GetType().Name + "." + method, call = call });
    }

    // A button that shows or hides a panel (the engine's GameObject.SetActive in the onClick list).
    static Button Opens(string name, Transform parent, GameObject panel, bool show = true)
    {
        // The target is the panel's GameObject, so the handler text is "GameObject.SetActive". A
        // particular opener is picked with its button name, as in
        // "ShopButton/GameObject.SetActive".
        return Btn(name, parent, panel, "SetActive", () => panel.SetActive(show));
    }

    // Any object of the scenes by name, hidden ones too.
    public static GameObject FindAny(string name)
    {
        // The set ensures each root is searched only once, however many of its objects are listed.
        var seen = new HashSet<Transform>();
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            var root = t;
            while (root.parent != null) root = root.parent;
            if (!seen.Add(root)) continue;
            // The first match in a depth-first walk of a root is returned, and the search stops
            // there.
            var found = FindUnder(root, name);
            if (found != null) return found.gameObject;
        }
        return null;
    }

    static Transform FindUnder(Transform t, string name)
    {
        // The object itself is checked before its children, and children are visited in order.
        if (t.name == name) return t;
        for (int i = 0; i < t.childCount; i++)
        {
            var found = FindUnder(t.GetChild(i), name);
            if (found != null) return found;
        }
        return null;
    }

    static Camera MainCamera()
    {
        var camera = Root("Main Camera").gameObject.AddComponent<Camera>();
        camera.gameObject.tag = "MainCamera";
        camera.orthographicSize = 5;
        return camera;
    }

    // The manager who tells the player things (NotificationSystem), with the animation controller of
    // its manager and cloud: each state ends, calling its behaviour, once its parameter is set.
    static void Notifications(Transform canvas)
    {
        // The system, its manager and cloud sit under the canvas, so they wake with the menu or
        // map root.
        var system = Add<NotificationSystem>("NotificationSystem", canvas);
        var manager = Animated("Manager", system.transform);
        manager.AddComponent<CanvasGroup>();
        var cloud = Animated("Cloud", system.transform);
        cloud.AddComponent<CanvasGroup>();
        var cloudText = Label("CloudText", cloud.transform);
        With<CanvasGroup>(cloudText);
        With<CanvasFader>(cloudText);
        var popUp = Img("ContractsPopUp", canvas);
        // The contracts pop-up starts fully transparent.
        With<CanvasGroup>(popUp).alpha = 0;
        With<CanvasFader>(popUp);
        Set(system, "managerObject", manager);
        Set(system, "cloudObject", cloud);
        Set(system, "contractsPopUpPanel", popUp);

        var managerAnimator = manager.GetComponent<Animator>();
        var cloudAnimator = cloud.GetComponent<Animator>();
        var arrived = managerAnimator.AddBehaviour<ManagerShowSMB>();
        var talking = managerAnimator.AddBehaviour<ManagerStopTalkingSMB>();
        var leaving = managerAnimator.AddBehaviour<HideManagerSMB>();
        var cloudShown = cloudAnimator.AddBehaviour<ManagerCloudSMB>();
        // Only the first cloud behaviour gets "show" set; the second keeps its default, so it ends
        // the cloud's shown state instead.
        Set(cloudShown, "show", true);
        var cloudGone = cloudAnimator.AddBehaviour<ManagerCloudSMB>();
        // The timed states live on the system's object, so they advance only while it is active.
        var states = system.gameObject.AddComponent<AnimatorStates>();
        // The states form a chain. The manager arrives 0.5 s after NewNotification is set, the
        // cloud shows 0.3 s after ManagerArrived, talking ends after 2 s of TextAppear, the cloud
        // goes 0.3 s after TextReaded, and the manager leaves 0.5 s after CloudGone. A default
        // state info and layer 0 are passed, as a single-layer controller would pass them.
        states.Add(() => managerAnimator.GetBool("NewNotification"), 0.5f, () => arrived.OnStateExit(managerAnimator, default, 0));
        states.Add(() => cloudAnimator.GetBool("ManagerArrived"), 0.3f, () => cloudShown.OnStateExit(cloudAnimator, default, 0));
        states.Add(() => managerAnimator.GetBool("TextAppear"), 2f, () => talking.OnStateExit(managerAnimator, default, 0));
        states.Add(() => cloudAnimator.GetBool("TextReaded"), 0.3f, () => cloudGone.OnStateExit(cloudAnimator, default, 0));
        // Restart after leaving lets the whole chain run again for the next notification.
        states.Add(() => managerAnimator.GetBool("CloudGone"), 0.5f, () => { leaving.OnStateExit(managerAnimator, default, 0); states.Restart(); });
    }

    // The achievement pop-ups and prizes that AchievementsManager reaches in every scene.
    static void AchievementsObjects(Transform canvas)
    {
        var go = Obj("Achievements", canvas);
        // The manager, notification and rewards share one object, so they can find one another on
        // it.
        go.AddComponent<AchievementsManager>();
        var notification = go.AddComponent<AchievementsNotification>();
        var rewards = go.AddComponent<AchievementsRewards>();
        Amounts(go);
        var names = AchievementNames();
        // Icons follow the order of AchievementNames, one sprite per name.
        Set(notification, "iconsAchievements", names.Select(Art).ToList());
        var popUp = Panel("AchievementPopUp", canvas);
        Set(notification, "popUpAchievementsPanel", popUp);
        Set(notification, "achievementTitle", Label("AchievementTitle", popUp.transform));
        Set(notification, "achievementDescription", Label("AchievementDescription", popUp.transform));
        var prize = Panel("AchievementPrize", canvas);
        With<CanvasGroup>(prize.transform);
        // The prize panel fades through a fader on its own object, which needs the CanvasGroup
        // added just before.
        Set(rewards, "background", prize.AddComponent<CanvasFader>());
        Set(rewards, "prizeImage", Img("Prize", prize.transform));
        Set(rewards, "prizeAmountImage", Img("PrizeAmount", prize.transform));
    }

    static string[] AchievementNames()
    {
        // Only constant fields ending in _ACHIEVEMENT_NAME count; their values are the names.
        // AchievementsPanel pairs name i with the i-th Claim method by this order.
        return typeof(Achievement).GetFields()
            .Where(f => f.IsLiteral && f.Name.EndsWith("_ACHIEVEMENT_NAME"))
            .Select(f => (string)f.GetValue(null)).ToArray();
    }

    // The leaderboard service on this machine (loopback), one board for each code pair HighscoreManager has.
    static LeaderboardServer leaderboard;

    static string LeaderboardUrl()
    {
        // The server is built and started once per process; later scenes reuse its URL.
        if (leaderboard == null)
        {
            leaderboard = new LeaderboardServer();
            // The codes are HighscoreManager's non-public static constants, keyed by field name.
            var codes = typeof(HighscoreManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static)
                .Where(f => f.IsLiteral).ToDictionary(f => f.Name, f => (string)f.GetValue(null));
            foreach (var code in codes.Where(c => c.Key.EndsWith("PrivateCode")))
                leaderboard.AddBoard(code.Value, codes[code.Key.Replace("Private", "Public")]);
            leaderboard.Start();
        }
        return leaderboard.Url;
    }

    static void KeptObjects()
    {
        // Both the menu and the map call this, so whichever loads first builds the kept objects
        // and the other reuses them.
        Kept<Data>();
        Kept<SoundManager>(sound => sound.gameObject.AddComponent<AudioSource>());
        Kept<AddsController>();
    }

    #endregion

    #region MainMenu

    static void MainMenu()
    {
        KeptObjects();
        var canvas = Root("Canvas");
        // Every menu object is built under this inactive root and wakes together at WakeRoots.
        canvas.gameObject.AddComponent<Canvas>();

        var ui = Add<MainMenuUIManager>("MainMenuUIManager", canvas);
        Add<FirstSave>("FirstSave", canvas);
        Add<Login>("Login", canvas);
        Add<BandExperienceAgent>("BandExperience", canvas);
        Notifications(canvas);
        // The "Achievements" object must exist before AchievementsPanel runs, because that builder
        // looks it up under the canvas.
        AchievementsObjects(canvas);

        var menu = Add<MenuController>("Menu", canvas);
        // The same button is wired to the menu and handed to it as its mute button.
        Set(menu, "muteButton", Btn("SoundButton", canvas, menu, "ToggleMasterVolume"));
        Set(menu, "onSoundImage", Art("SoundOn"));
        Set(menu, "offSoundImage", Art("SoundOff"));
        Set(menu, "radialProgressBar", Panel("RadialProgressBar", canvas).GetComponent<Image>());
        var black = Img("TransitionBlackBackground", canvas);
        // The transition background starts transparent. Its group lets touches through, and it has
        // no children for Blocked to refuse.
        black.color = new Color(0, 0, 0, 0);
        With<CanvasGroup>(black).blocksRaycasts = false;
        Set(menu, "transitionBlackBackground", black);
        Btn("PlayButton", canvas, menu, "LoadMapScene");
        Btn("QuitButton", canvas, menu, "QuitGame");
        Btn("MoreGamesButton", canvas, menu, "MoreGames");

        var bandName = Panel("BandNamePanel", canvas);
        ui.bandNamePanel = bandName;
        Set(ui, "bandNameInputText", Label("BandNameInput", bandName.transform));
        Btn("BandNameOkButton", bandName.transform, ui, "SaveBandName");

        // Each arrow image is named after the UI manager field it fills. The contract and wheel
        // arrows are also handed to their panels.
        var arrows = new[] { "dailyRewardArrow", "contractArrow", "wheelOfFortuneArrow", "achievementsArrow" }
            .ToDictionary(a => a, a => Img(a, canvas));
        foreach (var arrow in arrows) Set(ui, arrow.Key, arrow.Value);
        Set(ui, "DailyRewardPanel", DailyRewardsPanel(canvas));
        Set(ui, "ContractsPanel", ContractsPanel(canvas, arrows["contractArrow"]));
        Set(ui, "fortuneWheelPanel", WheelPanel(canvas, arrows["wheelOfFortuneArrow"]));
        Set(ui, "AchievementPanel", AchievementsPanel(canvas));

        var notes = Add<FlyingNotesSpawner>("FlyingNotes", canvas);
        var prefabs = Obj("Prefabs", canvas);
        // The note templates sit under an inactive parent, so they never run themselves; they are
        // handed to the spawner.
        prefabs.SetActive(false);
        var note = Img("Note", prefabs.transform).gameObject;
        note.AddComponent<FlyingNoteController>();
        var noteInBubble = Img("NoteInBubble", prefabs.transform).gameObject;
        noteInBubble.AddComponent<FlyingNoteController>();
        noteInBubble.AddComponent<Animator>().runtimeAnimatorController = (RuntimeAnimatorController)Resources.Load("Animations/Bubble");
        var bubble = noteInBubble.AddComponent<BubblePopMinigame>();
        // One tap on a bubble pops it: its button calls both of that bubble's handlers.
        var tap = noteInBubble.AddComponent<Button>();
        On(tap, bubble, "BubblePop");
        On(tap, noteInBubble.GetComponent<FlyingNoteController>(), "PopBubble");
        Set(notes, "note", note);
        Set(notes, "noteInBubble", noteInBubble);
        Set(notes, "noteSprites", new[] { Art("Note1"), Art("Note2") });
        var spawn = Obj("NotesSpawnPoint", notes.transform);
        // The notes start below the screen, at y -600. The ten milestones run along y 600 from x
        // -900 to 900 in steps of 200: Milestone0 at -900, Milestone9 at 900.
        spawn.transform.position = new Vector3(0, -600, 0);
        Set(notes, "notesSpawnPoint", spawn);
        Set(notes, "flyingPathMilestones", Enumerable.Range(0, 10).Select(i =>
        {
            var milestone = Obj("Milestone" + i, notes.transform).transform;
            milestone.position = new Vector3(-900 + 200 * i, 600, 0);
            return milestone;
        }).ToArray());
        var popped = Img("PoppedNoteDestination", notes.transform);
        popped.transform.position = new Vector3(-800, 500, 0);
        // The destination image is disabled, so it is invisible, but its position still marks
        // where popped notes go.
        popped.enabled = false;
        Set(notes, "poppedNoteDestination", popped.gameObject);
        Set(notes, "poppedBubblesCounter", Label("PoppedBubblesCounter", notes.transform).gameObject);

        var board = Panel("LeaderboardPanel", canvas);
        var highscores = board.AddComponent<HighscoreManager>();
        // The board talks to the loopback leaderboard started by LeaderboardUrl.
        Set(highscores, "webURL", LeaderboardUrl());
        var display = board.AddComponent<HighscoreDisplay>();
        display.levelHighscoreText = Enumerable.Range(1, 5).Select(i => Label("LevelHighscore" + i, board.transform)).ToArray();
        display.survivalHighscoreText = Enumerable.Range(1, 5).Select(i => Label("SurvivalHighscore" + i, board.transform)).ToArray();
        Btn("SubmitLevelButton", board.transform, display, "TryToAddNewHighscore");
        foreach (Theme theme in new[] { Theme.Day, Theme.Circus, Theme.City, Theme.Cementery })
        {
            // Each theme gets its own submit and show buttons; "theme" is captured per loop pass,
            // so the Circus button passes "Circus". All submit buttons share one handler text, so
            // Press tells them apart by name, as in
            // "SubmitCityButton/HighscoreDisplay.TryToAddNewSurvivalHighscore".
            Btn("Submit" + theme + "Button", board.transform, display, "TryToAddNewSurvivalHighscore", () => display.TryToAddNewSurvivalHighscore(theme.ToString()));
            Btn("Show" + theme + "Button", board.transform, display, "Refresh", () => display.Refresh(theme.ToString()));
        }

        // The openers are built last, once every panel exists under the canvas.
        foreach (var panel in new[] { "DailyRewardPanel", "ContractsPanel", "WheelOfFortunePanel", "AchievementPanel", "LeaderboardPanel" })
            Opens(panel.Replace("Panel", "Button"), canvas, FindUnder(canvas, panel).gameObject);
        WakeRoots();
    }

    static GameObject DailyRewardsPanel(Transform canvas)
    {
        var panel = Panel("DailyRewardPanel", canvas);
        var rewards = panel.AddComponent<DailyRewards>();
        Amounts(panel);
        var prizes = new[] { "SmallMoney", "SmallGoldenRecords", "SmallDiamonds", "BigMoney", "BigGoldenRecords", "BigDiamonds", "SupriseAward" };
        // The 28 days cycle through the seven prize sprites, so day 8 shows SmallMoney again
        // (index 7 % 7 = 0).
        var days = Enumerable.Range(0, 28).Select(i => Img("Day" + (i + 1), panel.transform, Art(prizes[i % 7]))).ToArray();
        Set(rewards, "daysImages", days);
        // Each day holds a hidden tick panel that marks a received reward.
        Set(rewards, "rewardReceivedTickImages", days.Select(d => Panel("Tick", d.transform)).ToArray());
        Set(rewards, "getRewardButton", Shimmering(Btn("GetRewardButton", panel.transform, rewards, "ReceiveReward")));
        Set(rewards, "adBonusButton", Shimmering(Btn("AdBonusButton", panel.transform, rewards, "AdIsWatched")));
        var shown = Panel("ReceiveRewardPanel", panel.transform);
        Btn("SpeedUpButton", shown.transform, rewards, "SpeedUpRewardShowing");
        Set(rewards, "receiveRewardPanel", shown);
        Set(rewards, "receivedRewardImage", Shimmering(Img("ReceivedReward", shown.transform)));
        Set(rewards, "receivedBonusImage", Shimmering(Img("ReceivedBonus", shown.transform)));
        Set(rewards, "background", Img("Background", panel.transform).gameObject);
        // The close button hides this same panel.
        Opens("DailyRewardCloseButton", panel.transform, panel, false);
        return panel;
    }

    // The number sprites that show amounts (AmountTextProvider).
    static void Amounts(GameObject go)
    {
        // Each amount's sprite is loaded by its number, as "Sprites/250".
        Set(go.AddComponent<AmountTextProvider>(), "textSprites", new[] { 1, 2, 3, 4, 5, 6, 10, 15, 20, 25, 50, 100, 200, 250, 300, 400, 500, 1000 }
            .Select(n => new TextSprite { amount = n, sprite = Art(n.ToString()) }).ToArray());
    }

    static T Shimmering<T>(T c) where T : Component
    {
        // Shimmer goes onto the component's own object, and the component is returned so calls can
        // be nested.
        c.gameObject.AddComponent<Shimmer>();
        return c;
    }

    static GameObject ContractsPanel(Transform canvas, Image arrow)
    {
        var panel = Panel("ContractsPanel", canvas);
        var contracts = panel.AddComponent<Contracts.ContractsPanel>();
        var texts = Add<ContractsTextManager>("ContractTexts", panel.transform);
        // Each label is named after the field it fills.
        foreach (var field in new[] { "text_goals", "text_dueHour", "text_moneyReward", "text_goldenRecordsReward", "text_experienceReward" })
            Set(texts, field, Label(field, texts.transform));
        var failed = Panel("ContractFailedPanel", panel.transform);
        Animated("FailedAnimation", failed.transform);
        Set(contracts, "panelFailed", failed);
        Set(contracts, "panelCompleted", Panel("ContractCompletedPanel", panel.transform));
        Set(contracts, "claimButton", Btn("ClaimContractButton", panel.transform, contracts, "GetContractReward"));
        Set(contracts, "contractArrow", arrow);
        var levelUp = Img("BandLevelIncrementInfo", panel.transform);
        With<Animator>(levelUp);
        // The level-up info starts hidden.
        levelUp.gameObject.SetActive(false);
        Set(contracts, "bandLevelIncrementInfo", levelUp);
        Opens("ContractsCloseButton", panel.transform, panel, false);
        return panel;
    }

    static GameObject WheelPanel(Transform canvas, Image arrow)
    {
        var panel = Panel("WheelOfFortunePanel", canvas);
        // The panel component and the wheel graphics reference each other through fields set
        // below.
        var wheel = panel.AddComponent<WheelOfFortunePanel>();
        var graphics = Add<WheelOfFortuneGraphics>("Wheel", panel.transform);
        graphics.gameObject.AddComponent<WheelOfFortuneInput>();
        Set(graphics, "panel", wheel);
        Set(graphics, "wheelImage", Img("WheelImage", graphics.transform));
        // Even sides give money and odd sides give golden records. Side0 is 100 money, Side1 is 5
        // records, and Side6 is 1000 money.
        var prizes = new[] { 100, 5, 250, 10, 500, 15, 1000, 25 };
        Set(graphics, "items", prizes.Select((amount, i) => new ImageRewardType
        {
            image = Img("Side" + i, graphics.transform, Art(i % 2 == 0 ? "Money" : "GoldenRecords")),
            amount = amount,
            type = i % 2 == 0 ? ImageRewardType.Type.Money : ImageRewardType.Type.GoldenRecords,
        }).ToArray());
        // The disabler sits on the panel and points at the panel itself.
        var close = panel.AddComponent<DisablePanelOnClick>();
        Set(close, "mainPanel", panel);
        Set(graphics, "panelDisable", close);
        Set(wheel, "wheelGraphics", graphics);
        var prize = Add<WheelOfFortunePrizeInformation>("PrizeInformation", panel.transform);
        prize.gameObject.AddComponent<CanvasGroup>();
        Amounts(prize.gameObject);
        Set(wheel, "prizeInformation", prize);
        var timer = Add<WheelOfFortuneCooldownTimer>("CooldownTimer", panel.transform);
        timer.gameObject.AddComponent<CanvasGroup>();
        Set(timer, "cooldownText", Label("CooldownText", timer.transform));
        Set(wheel, "cooldownTimer", timer);
        var spin = Btn("SpinButton", panel.transform, wheel, "RandomSpin");
        spin.gameObject.AddComponent<Animator>();
        Set(wheel, "spinButton", spin.gameObject.AddComponent<WheelOfFortuneSpinButton>());
        var confetti = Img("Confetti", panel.transform);
        With<Animator>(confetti);
        Set(wheel, "confettiImage", confetti);
        // The exit button both hides the panel and is handed to the wheel.
        Set(wheel, "exitButton", Opens("WheelExitButton", panel.transform, panel, false));
        Set(wheel, "wheelOfFortuneArrow", arrow);
        return panel;
    }

    static GameObject AchievementsPanel(Transform canvas)
    {
        var panel = Panel("AchievementPanel", canvas);
        // "global::" names the type, since this builder method has the same name.
        var list = panel.AddComponent<global::AchievementsPanel>();
        var manager = FindUnder(canvas, "Achievements").GetComponent<AchievementsManager>();
        var claims = typeof(AchievementsManager).GetMethods().Where(m => m.Name.StartsWith("Claim")).ToArray();
        list.achievements = AchievementNames().Select((name, i) =>
        {
            var entry = Add<Achievement>(name, panel.transform);
            // Entries stack downward, 100 units apart.
            entry.transform.localPosition = new Vector3(0, -100 * i, 0);
            Set(entry, "achievementName", name);
            Set(entry, "progressSlider", Add<Slider>("Progress", entry.transform));
            Set(entry, "progressSliderText", Label("ProgressText", entry.transform));
            Set(entry, "achievementNameText", Label("Name", entry.transform));
            Set(entry, "achievementDescriptionText", Label("Description", entry.transform));
            var stars = Obj("Stars", entry.transform);
            // Stars run from 0 to maxAchievementLevel inclusive, one more image than the maximum
            // level.
            for (int s = 0; s <= AchievementsManager.maxAchievementLevel; s++) Img("Star" + s, stars.transform);
            Set(entry, "levelStarsParent", stars);
            // Entry i's claim button calls the manager's i-th Claim method and the entry's
            // ClaimAchievement; one press runs both.
            var claim = Btn("Claim", entry.transform, manager, claims[i].Name);
            On(claim, entry, "ClaimAchievement");
            Set(entry, "claimAchievementButton", claim);
            var fader = Add<CanvasFader>("ClaimPanel", entry.transform);
            fader.gameObject.AddComponent<CanvasGroup>();
            Set(entry, "canvasGroupPanel", fader);
            return entry;
        }).ToArray();
        Opens("AchievementsCloseButton", panel.transform, panel, false);
        return panel;
    }

    #endregion

    #region Map

    static void Map()
    {
        KeptObjects();
        // Pack contents come from ShopPacks and are set only when the IAP manager is first built,
        // before it wakes.
        Kept<IAPManager>(iap =>
        {
            foreach (var pack in ShopPacks) Set(iap, pack.field, new IAPManager.PackContent { money = pack.money, goldenRecords = pack.records, diamonds = pack.diamonds });
        });
        var canvas = Root("Canvas");
        canvas.gameObject.AddComponent<Canvas>();
        Notifications(canvas);
        AchievementsObjects(canvas);
        // One cooldown is shared by every purchase in the upgrade, musician and skill panels.
        var cooldown = Add<UpgradeCooldown>("UpgradeCooldown", canvas);
        var guide = Add<GuideScreenManager>("GuideScreenManager", canvas);

        var map = Add<MapUIController>("MapUIController", canvas);
        // The before-play menu is shared by the map controller and the UI manager.
        var beforePlay = Panel("BeforePlayMenu", canvas);
        Set(map, "beforePlayMenu", beforePlay);
        var black = Img("OnTransitionBlackBackground", canvas);
        black.color = new Color(0, 0, 0, 0);
        With<CanvasGroup>(black).blocksRaycasts = false;
        Set(map, "onTransitionBlackBackground", black);
        Set(map, "beforePlayingBlackBackground", Panel("BeforePlayingBlackBackground", canvas).GetComponent<Image>());
        Set(map, "radialProgressBar", Panel("RadialProgressBar", canvas));
        var rate = Panel("RateGamePanel", canvas);
        Btn("RateButton", rate.transform, map, "RateGame");
        // The stored call passes the rate panel as the table to hide.
        Btn("RateLaterButton", rate.transform, map, "HideTable", () => map.HideTable(rate));
        Set(map, "rateGamePanel", rate);
        Btn("MenuButton", canvas, map, "LoadMenuScene");

        var ui = Add<MapUIManager>("MapUIManager", canvas);
        Set(ui, "mapUIController", map);
        foreach (var text in new[] { "moneyText", "goldenRecordsText", "diamondText", "playerLevelText", "playerExperienceText" })
            Set(ui, text, Label(text, canvas));
        Set(ui, "beforeLevelPanel", beforePlay);
        Btn("AdsButton", canvas, ui, "ShowAds");
        // Pressing start runs both PlayLevel and the guide's handler.
        var start = Guided(Btn("StartGameButton", beforePlay.transform, map, "PlayLevel"));
        On(start, guide, "DisActiveStartGameButton");
        Btn("CloseBeforePlayButton", beforePlay.transform, ui, "CloseBeforeLevelPanel");

        // LevelMap must come before the close-button wiring below, because it builds the
        // SwipeManager found there. UpgradeTabs needs the upgrades, musicians and skills panels
        // already built.
        var padlocks = LevelMap(canvas, map, guide);
        var upgrades = UpgradesPanel(canvas, cooldown, guide);
        var musicians = MusiciansPanel(canvas, cooldown, guide, start.gameObject);
        var skills = SkillsPanel(canvas, guide);
        var shop = ShopPanel(canvas);
        UpgradeTabs(upgrades.transform, musicians, skills);
        // Closing a panel lets the map swipe again.
        var swipe = FindUnder(canvas, "SwipeManager").GetComponent<SwipeManager>();
        foreach (var close in new[] { "UpgradesCloseButton", "MusiciansBackButton", "SkillsCloseButton" })
            On(FindUnder(canvas, close).GetComponent<Button>(), swipe, "SetSwypeEnabled", () => swipe.SetSwypeEnabled(true));
        Set(ui, "shopValuesPanel", shop);
        // Each panel button opens its panel through the map and also advances the guide.
        var upgradesButton = Guided(Btn("UpgradesButton", canvas, map, "ActivateTable", () => map.ActivateTable(upgrades)));
        On(upgradesButton, guide, "ActivateAttackPanel");
        var musiciansButton = Guided(Btn("MusiciansButton", canvas, map, "ActivateMusiciansPanel", () => map.ActivateMusiciansPanel(musicians)));
        On(musiciansButton, guide, "ActivateBassistPanelGuideObjects");
        var skillsButton = Guided(Btn("SkillsButton", canvas, map, "ActivateSkillPanels", () => map.ActivateSkillPanels(skills)));
        On(skillsButton, guide, "SkillPanelPressed");
        Opens("ShopButton", canvas, shop);
        Set(guide, "startGameButton", start.gameObject);
        Set(guide, "guitaristUpgradesButton", upgradesButton.gameObject);
        Set(guide, "musiciansButton", musiciansButton.gameObject);
        Set(guide, "skillPanelButton", skillsButton.gameObject);
        Set(guide, "jumpingButtonsAnimator", canvas.gameObject.AddComponent<Animator>());
        // The guide's arrows, manager and blocking panel: objects of their own; arrows and panel hidden until it shows them.
        foreach (var field in typeof(GuideScreenManager).GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
            .Where(f => f.FieldType == typeof(GameObject) && f.GetValue(guide) == null))
        {
            var go = Guided(Img(field.Name, canvas)).gameObject;
            // Moving arrows and the blocking panel start hidden; every other object made here
            // starts shown.
            go.SetActive(!field.Name.EndsWith("MovingArrow") && field.Name != "blockingPanel");
            Set(guide, field.Name, go);
        }

        var cheats = Add<TestingCheats>("TestingCheats", canvas);
        var cheatsPanel = Panel("TestingCheatsPanel", canvas);
        Set(cheats, "testingCheatsPanel", cheatsPanel);
        Set(cheats, "bandLevelText", Label("CheatsBandLevel", cheatsPanel.transform));
        var slider = Add<Slider>("LevelUnlockSlider", cheatsPanel.transform);
        // The private maximum is set to 59 to match the level indices 0 to 59 built by LevelMap.
        Set(slider, "m_MaxValue", 59f);
        Set(cheats, "levelUnlockSlider", slider);
        Set(cheats, "worldPadlocks", padlocks);
        Btn("CheatsButton", canvas, cheats, "ShowTestingCheats");
        foreach (var cheat in new[] { "AddCoin", "ResetMoney", "AddGoldenRecords", "ResetGoldenRecords", "AddDiamonds", "ResetDiamonds", "ResetBandLevel", "IncrementBandLevel", "ResetPlayerPrefs", "UnlockAllLevels", "RemoveLockPanels" })
            Btn(cheat + "Button", cheatsPanel.transform, cheats, cheat);
        // The map's roots wake only after the whole scene, guide objects included, is built.
        WakeRoots();
    }

    // An object the map guide raises above its blocking panel (a canvas of its own) and opens or blocks for touches.
    static T Guided<T>(T c) where T : Component
    {
        // The canvas lets the object draw above the blocking panel. Disabling its raycaster makes
        // the object and everything under it unpressable, because Blocked checks raycasters.
        c.gameObject.AddComponent<Canvas>();
        c.gameObject.AddComponent<GraphicRaycaster>();
        return c;
    }

    static WorldPadlock[] LevelMap(Transform canvas, MapUIController map, GuideScreenManager guide)
    {
        var levels = Add<LevelScrollViewManager>("LevelMap", canvas);
        var buttons = levels.gameObject.AddComponent<LevelScrollButtonManager>();
        // The area buttons sit on the canvas but scroll the level map.
        Set(buttons, "buttonNext", Btn("NextAreaButton", canvas, levels, "ScrollToNext"));
        Set(buttons, "buttonPrevious", Btn("PreviousAreaButton", canvas, levels, "ScrollToPrevious"));
        var swipe = Add<SwipeManager>("SwipeManager", canvas);
        Set(swipe, "levelScrollViewManager", levels);
        var scroll = Add<ScrollRect>("ScrollView", levels.transform);
        var content = Add<RectTransform>("Content", scroll.transform);
        Set(levels, "panel", content);
        var views = Enumerable.Range(0, 4).Select(i =>
        {
            var view = Add<RectTransform>("Area" + i, content);
            // Areas sit 1000 units apart on x: 0, 1000, 2000 and 3000.
            view.localPosition = new Vector3(1000 * i, 0, 0);
            return view;
        }).ToArray();
        Set(levels, "views", views);
        var animations = Add<MapAnimations>("MapAnimations", canvas);
        foreach (var falling in new[] { "fallingHometown", "fallingCircus", "fallingCity", "fallingCemetery" })
            Set(animations, falling, Animated(falling, animations.transform));
        Set(Add<ShimmerCuller>("ShimmerCuller", canvas), "shimmers", new List<Shimmer>());
        var stars = Add<LevelImageAnimatorProvider>("LevelImageAnimatorProvider", canvas);
        // Star pairs for one to three stars widen by 40 per star: 40, 80, 120.
        Set(stars, "starPairs", Enumerable.Range(1, 3).Select(n => new StarPair { sprite = Art(n + "Stars"), xSizeDelta = 40 * n }).ToArray());
        var padlocks = Enumerable.Range(1, 3).Select(world =>
        {
            // Worlds 1 to 3 get padlocks in areas 1 to 3; area 0 has none.
            var padlock = Add<WorldPadlock>("WorldPadlock" + world, views[world]);
            Set(padlock, "worldIndex", world);
            var animator = Animated("Padlock", padlock.transform).GetComponent<Animator>();
            var unlocked = animator.AddBehaviour<SMBMapPadlock>();
            // The padlock's unlocked behaviour ends 1 s after the PadlockUnlock trigger is set.
            padlock.gameObject.AddComponent<AnimatorStates>().Add(() => animator.IsTriggerSet("PadlockUnlock"), 1f, () => unlocked.OnStateExit(animator, default, 0));
            return padlock;
        }).ToArray();

        var guideLevels = new[] { "levelTutorial", "levelOne", "levelTwo", "levelThree", "levelFour", "levelFive", "levelSix" };
        // Each entry lists the guide handlers of the level with the same index, separated by
        // spaces. Level 3, for example, calls DisActiveSecondObjectsFromGuide and
        // LevelThreeIfGuideIsDone.
        var guideHandlers = new[] { "DisActiveFirstObjectsFromGuide", "levelOneDisactive", "levelTwoDisactive", "DisActiveSecondObjectsFromGuide LevelThreeIfGuideIsDone",
            "LevelFourDisactive", "LevelFiveDisactive", "DisActivateThirdObjectsFromGuide ActivateGuitaristUpgradeButton LevelSixIfGuideIsDone" };
        var unlocks = new Unlock[60];
        for (int i = 0; i < unlocks.Length; i++)
        {
            // Fifteen levels per area: level 17 goes to area 1 at x -420 + 60 × 2 = -300. Levels 0
            // to 14 span x -420 to 420.
            var unlock = Add<Unlock>("Level" + i, views[i / 15]);
            unlock.transform.localPosition = new Vector3(-420 + 60 * (i % 15), 0, 0);
            unlock.gameObject.AddComponent<Animator>();
            Set(unlock, "levelNumber", i);
            Set(unlock, "uiController", map);
            Set(unlock, "levelLock", Animated("LevelLock", unlock.transform));
            Set(unlock, "padlock", Animated("Padlock", unlock.transform));
            // Pressing a level runs the unlock's handler and opens the before-play menu.
            var play = Btn("PlayLevel" + i, unlock.transform, unlock, "UpgradeSkillsBeforePlaying");
            play.gameObject.AddComponent<Animator>();
            On(play, map, "ActivateBeforePlayMenu");
            Set(unlock, "levelUnlock", play.gameObject);
            var star = Img("Stars", unlock.transform);
            With<Animator>(star);
            // The stars image starts hidden.
            star.gameObject.SetActive(false);
            Set(unlock.gameObject.AddComponent<StarLevel>(), "starChild", star.rectTransform);
            Set(unlock.gameObject.AddComponent<Wave>(), "waves", LevelWaves(i));
            // Only the first seven levels are guided; each is raised above the blocking panel and
            // wired to its guide handlers.
            if (i < guideLevels.Length)
            {
                Set(guide, guideLevels[i], Guided(unlock).gameObject);
                foreach (var handler in guideHandlers[i].Split(' ')) On(play, guide, handler);
            }
            unlocks[i] = unlock;
        }
        Set(Add<UnlocksList>("UnlocksList", canvas), "unlocks", unlocks);

        foreach (Theme theme in new[] { Theme.Day, Theme.Circus, Theme.City, Theme.Cementery })
        {
            // The theme's numeric value picks the area holding its survival level.
            var survival = Obj("Survival" + theme, views[(int)theme]).AddComponent<SurvivalLevel>();
            survival.transform.localPosition = new Vector3(0, -300, 0);
            survival.theme = theme;
            survival.isOnMap = true;
            survival.levelLock = Animated("SurvivalLock", survival.transform);
            survival.padlock = Animated("SurvivalPadlock", survival.transform);
            survival.timeText = Label("SurvivalTime" + theme, survival.transform).gameObject;
            survival.timeText.SetActive(false);
            var play = Btn("PlaySurvival" + theme, survival.transform, survival, "UpgradeSkillsBeforePlaying");
            On(play, map, "ActivateBeforePlayMenu");
            // The survival play button and time text start hidden.
            play.gameObject.SetActive(false);
            survival.levelUnlock = play.gameObject;
            // The waves are those of the fourteenth level of the theme's area; a theme with value
            // 1 uses level 15 × 1 + 13 = 28.
            Set(survival.gameObject.AddComponent<Wave>(), "waves", LevelWaves(15 * (int)theme + 13));
        }
        return padlocks;
    }

    static GameObject UpgradesPanel(Transform canvas, UpgradeCooldown cooldown, GuideScreenManager guide)
    {
        var panel = Panel("UpgradesPanel", canvas);
        var guitarist = Obj("GuitaristUpgrades", panel.transform);
        foreach (var ability in new[] { "ATTACK DAMAGE", "CRITICAL CHANCE", "DOUBLE SHOT CHANCE", "RECOIL POWER" })
        {
            // Spaces are dropped from object names, while keys keep them: "ATTACK DAMAGE" is named
            // ATTACKDAMAGE and its cost key is "COST ATTACK DAMAGE".
            var name = ability.Replace(" ", "");
            var upgrade = Add<GuitaristUpgradeManager>(name, guitarist.transform);
            Set(upgrade, "abilityKey", ability);
            Set(upgrade, "keyUpgradeCost", "COST " + ability);
            Set(upgrade, "actualCostText", Label(name + "Cost", upgrade.transform));
            var bonus = Label(name + "Bonus", upgrade.transform);
            With<Animator>(bonus);
            Set(upgrade, "actualBonusText", bonus);
            Set(upgrade, "upgradeCooldown", cooldown);
            var buy = Btn(name + "BuyButton", upgrade.transform, upgrade, "BuyMusicianUpgrade");
            // Only the attack damage upgrade is guided; its buy button also tells the guide to
            // enable starting a game.
            if (ability == "ATTACK DAMAGE")
            {
                Set(guide, "attackDamagePanel", Guided(upgrade).gameObject);
                On(buy, guide, "EnableStartGameAfterUpgrade");
            }
        }
        var stage = Obj("StageUpgrades", panel.transform);
        foreach (var ability in new[] { "SCENE HP", "BARRIERS ARMOR" })
        {
            var name = ability.Replace(" ", "");
            var upgrade = Add<SceneUpgrade>(name, stage.transform);
            Set(upgrade, "abilityKey", ability);
            Set(upgrade, "upgradeCostKey", "COST " + ability);
            var bonus = Label(name + "Bonus", upgrade.transform);
            With<Animator>(bonus);
            Set(upgrade, "actualBonusText", bonus);
            Set(upgrade, "costText", Label(name + "Cost", upgrade.transform));
            Set(upgrade, "nextLevelText", Label(name + "NextLevel", upgrade.transform));
            Set(upgrade, "upgradeCooldown", cooldown);
            Btn(name + "BuyButton", upgrade.transform, upgrade, "Buy");
        }
        var instruments = Add<ProjectileUpgradesParent>("Instruments", panel.transform);
        foreach (var musician in new[] { "GUITARIST", "BASSIST", "DRUMMER", "VOCALIST" })
        {
            var upgrade = Add<ProjectileBuyingManager>(musician, instruments.transform);
            Set(upgrade, "keyMusician", musician);
            // Each musician has four hidden fill panels that shimmer.
            Set(upgrade, "fills", Enumerable.Range(0, 4).Select(i => Shimmering(Panel(musician + "Fill" + i, upgrade.transform).GetComponent<Image>())).ToArray());
            Set(upgrade, "upgradeButton", Btn(musician + "UpgradeButton", upgrade.transform, upgrade, "UpgradeProjectile").GetComponent<Image>());
            Set(upgrade, "priceText", Label(musician + "Price", upgrade.transform));
            Set(upgrade, "upgradeCooldown", cooldown);
        }
        Opens("UpgradesCloseButton", panel.transform, panel, false);
        return panel;
    }

    // The upgrades screen's tabs: each shows its field and hides the others (redrawing the instrument upgrades).
    static void UpgradeTabs(Transform upgrades, GameObject musicians, GameObject skills)
    {
        var tabs = Add<SwitchBetweenUpgradeFields>("UpgradeTabs", upgrades);
        foreach (var (field, panel, handler) in new[] { ("instrumentsUpgrades", upgrades.Find("Instruments").gameObject, "UpgradeInstruments"),
            ("stageUpgrades", upgrades.Find("StageUpgrades").gameObject, "UpgradeStage"), ("musiciansShop", musicians, "MusiciansShop"),
            ("upgradeGuitarist", upgrades.Find("GuitaristUpgrades").gameObject, "UpgradeGuitarist"), ("buySpecialSkills", skills, "BuySpecialSkills") })
        {
            // The tuple's field prefix names both fields: "stageUpgrades" fills stageUpgradesPanel
            // and stageUpgradesButton, and the tab button is named UpgradeStageTab and calls
            // UpgradeStage.
            Set(tabs, field + "Panel", panel);
            Set(tabs, field + "Button", Btn(handler + "Tab", tabs.transform, tabs, handler));
        }
    }

    static GameObject MusiciansPanel(Transform canvas, UpgradeCooldown cooldown, GuideScreenManager guide, GameObject startGameButton)
    {
        var panel = Panel("MusiciansPanel", canvas);
        // The back button first notifies the guide, then hides the panel.
        var back = Btn("MusiciansBackButton", panel.transform, guide, "ActivateBassistBackButton");
        On(back, panel, "SetActive", () => panel.SetActive(false));
        var hireArrow = Guided(Img("bassistHireMovingArrow", panel.transform)).gameObject;
        Set(guide, "bassistHireMovingArrow", hireArrow);
        Set(guide, "bassistBackButton", back);
        foreach (var (name, cost) in new[] { ("BASSIST", 1000), ("DRUMMER", 2500), ("VOCALIST", 4000) })
        {
            var item = Add<ItemMusicians>(name, panel.transform);
            // "BASSIST" is shown as "Bassist".
            Set(item, "nameMusician", name.Substring(0, 1) + name.Substring(1).ToLower());
            Set(item, "keyMusician", name);
            Set(item, "musicianCost", cost);
            // The cost label starts with the cost and a dollar sign, as "1000 $".
            Set(item, "moneyTextAmount", Label(name + "Cost", item.transform, cost + " $"));
            var buy = Btn(name + "HireButton", item.transform, item, "BuyMusician");
            Set(item, "buyButton", buy.gameObject);
            Set(item, "upgradeCooldown", cooldown);
            var portrait = Btn(name + "Button", item.transform);
            Set(item, "musicianButton", portrait);
            Set(item, "musicianAnimatedImage", Animated(name + "Animation", item.transform));
            Set(item, "startGameButton", startGameButton);
            Set(item, "bassistBackButton", back);
            Set(item, "bassistHireMovingArrow", hireArrow);
            // Only the bassist is guided. Its portrait button opens the guide's buy panel objects.
            if (name == "BASSIST")
            {
                Set(guide, "bassistButton", Guided(portrait).gameObject);
                On(portrait, guide, "ActivateBassistBuyPanelObjects");
                Set(guide, "bassistBuyPanel", Guided(item).gameObject);
                Set(guide, "bassistBuyButton", buy.gameObject);
            }
        }
        return panel;
    }

    static GameObject SkillsPanel(Transform canvas, GuideScreenManager guide)
    {
        var panel = Panel("SkillsPanel", canvas);
        var slots = Add<SlotController>("Slots", panel.transform);
        Set(slots, "skillSlots", Enumerable.Range(0, SkillsContainer.SKILL_SLOTS_NUMBER).Select(i =>
        {
            var background = Btn("SlotBackground" + i, slots.transform);
            // Each slot button sits inside its background button, starts hidden, and unequips its
            // skill when pressed.
            var slot = Btn("Slot" + i, background.transform).gameObject.AddComponent<SkillSlot>();
            On(slot.GetComponent<Button>(), slot, "UnequipSkill");
            Set(slot, "slotIndex", i);
            Set(slot, "backgroundButton", background);
            slot.gameObject.SetActive(false);
            return slot;
        }).ToArray());
        var skills = new List<SkillUIManager>();
        // Eight skills, each with its cost in the buy group's label.
        foreach (var (id, cost) in new[] { (SkillsContainer.SkillsID.NACHOS, 5), (SkillsContainer.SkillsID.THUNDER_CLOUD, 10), (SkillsContainer.SkillsID.AUTOGRAPHER, 15),
            (SkillsContainer.SkillsID.CROWD_DIVER, 15), (SkillsContainer.SkillsID.YAMATO, 20), (SkillsContainer.SkillsID.PENTAGRAM, 25), (SkillsContainer.SkillsID.THE_GATES, 30), (SkillsContainer.SkillsID.SONIC_WAVE, 30) })
        {
            var skill = Add<SkillUIManager>(id.ToString(), panel.transform);
            Set(skill, "skillType", id);
            var equip = Btn(id + "EquipButton", skill.transform, skill, "EquipSkill");
            Set(skill, "equipButton", equip);
            var buyGroup = Add<RectTransform>(id + "BuyGroup", skill.transform);
            // The buy group, holding the cost and the buy button, is the part hidden once the
            // skill is bought.
            Set(skill, "hideAfterBought", buyGroup);
            Set(skill, "equippedText", Img(id + "Equipped", skill.transform));
            Set(skill, "skillIcon", Img(id + "Icon", skill.transform, Art(id.ToString())));
            var purchase = skill.gameObject.AddComponent<PurchaseSpecialSkill>();
            Set(purchase, "costText", Label(id + "Cost", buyGroup, cost.ToString()));
            Set(purchase, "skillUIManager", skill);
            Set(purchase, "costOfSkill", cost);
            Set(purchase, "skillType", id);
            var buy = Btn(id + "BuyButton", buyGroup, purchase, "PurchaseSkillButton");
            if (id == SkillsContainer.SkillsID.THUNDER_CLOUD)
            {
                Set(guide, "thunderCloudPanel", Guided(skill).gameObject);
                Set(guide, "thunderCloudBuyButton", Guided(buy).gameObject);
                Set(guide, "thunderCloudEquipButton", Guided(equip).gameObject);
                // The thunder cloud's buy button carries two guide handlers after its own, and one
                // press runs all of them. Its cancel button gets no handler.
                On(buy, guide, "ThunderCloudBuyButtonPressed");
                On(buy, guide, "ThunderCloudOkButtonPresssed");
                On(equip, guide, "ThunderCloudEquipButtonPressed");
                Set(guide, "thunderCloudCancelButton", Btn("ThunderCloudCancelButton", buyGroup));
            }
            skills.Add(skill);
        }
        Set(slots, "skills", skills);
        Opens("SkillsCloseButton", panel.transform, panel, false);
        return panel;
    }

    /// <summary>
    /// "field" names the member on the IAP and shop managers; "type" names the button and pack
    /// type. They differ only for the large pack, whose type is "bigPack".
    /// </summary>
    static readonly (string field, string type, int money, int records, int diamonds, float price)[] ShopPacks =
    {
        ("starterPack", "starterPack", 5000, 25, 5, 0.99f),
        ("smallPack", "smallPack", 10000, 0, 10, 1.99f),
        ("mediumPack", "mediumPack", 25000, 50, 25, 4.99f),
        ("largePack", "bigPack", 60000, 120, 60, 9.99f),
        ("hugePack", "hugePack", 150000, 300, 150, 19.99f),
    };

    static GameObject ShopPanel(Transform canvas)
    {
        var panel = Panel("ShopPanel", canvas);
        var shop = panel.AddComponent<ShopManager>();
        foreach (var text in new[] { "priceText", "moneyText", "goldenRecordsText", "diamondsText" })
            Set(shop, text, Faded(Label("Shop" + text, panel.transform)));
        var images = Faded(Img("PackImages", panel.transform));
        Set(shop, "imagesParent", images.gameObject);
        foreach (var image in new[] { "moneyImage", "recordsImage", "diamondsImage" })
            Set(shop, image, Img(image, images.transform));
        Set(shop, "bestPriceImage", Faded(Img("BestPrice", panel.transform)));
        foreach (var pack in ShopPacks)
        {
            var button = Btn(pack.type, panel.transform);
            var content = button.gameObject.AddComponent<ShopPack>();
            On(button, content, "ShowPackContent");
            Set(content, "money", pack.money);
            Set(content, "goldenRecords", pack.records);
            Set(content, "diamonds", pack.diamonds);
            Set(content, "price", pack.price);
            // Only the huge pack is marked as the best price.
            Set(content, "isBestPrice", pack.field == "hugePack");
            Set(content, "packType", pack.type);
            Set(shop, pack.field, button);
        }
        Btn("BuyPackButton", panel.transform, shop, "BuyPack");
        // The close button needs the MapUIManager, which Map builds before it calls ShopPanel.
        Btn("ShopCloseButton", panel.transform, FindUnder(canvas, "MapUIManager").GetComponent<MapUIManager>(), "CloseShopValuesPanel");
        return panel;
    }

    static T Faded<T>(T c) where T : Component
    {
        // The fader goes with a CanvasGroup on the same object.
        c.gameObject.AddComponent<CanvasGroup>();
        c.gameObject.AddComponent<CanvasFader>();
        return c;
    }

    #endregion
}

// Stands in for animator controllers' transitions where a scene needs them: a state ends once its
// condition has held for the state's length, and its behaviour's OnStateExit is called, as the engine would.
public class AnimatorStates : MonoBehaviour
{
    class State
    {
        /// <summary>
        /// Polled every frame; the state counts time only while this returns true.
        /// </summary>
        public Func<bool> condition;
        public float length;
        public Action exit;
        /// <summary>
        /// Seconds the condition has held so far. -1 marks a state that has already ended, waiting
        /// for its condition to drop or for Restart.
        /// </summary>
        public float held;
    }

    readonly List<State> states = new List<State>();

    public void Add(Func<bool> condition, float length, Action exit)
    {
        // States are checked in the order they were added.
        states.Add(new State { condition = condition, length = length, exit = exit });
    }

    // The controller back at its entry: each state can be entered again.
    public void Restart()
    {
        // A state whose condition is still true then runs its whole length again before exiting.
        foreach (var state in states) state.held = 0;
    }

    void Update()
    {
        foreach (var state in states)
        {
            // A false condition resets the count even after exit, so the state can be entered
            // again later.
            if (!state.condition()) state.held = 0;
            else if (state.held >= 0 && (state.held += Time.unscaledDeltaTime) >= state.length)
            {
                // The exit is called once; -1 keeps it from repeating while the condition stays
                // true.
                state.held = -1;
                state.exit();
            }
        }
    }
}
