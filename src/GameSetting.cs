/*
 * Holds the game's shared string and number constants and, in Awake, publishes itself and the
 * scene's GameManager, GameUIManager and Stage through static fields. It also measures the main
 * camera and turns each musician on or off by its unlock flag. The static fields are only valid
 * once this Awake has run in the current scene. MapCoordinateToLayer turns a world y into a
 * sorting order, and IsLastMapLevel checks the played level against the last index of each map.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSetting : MonoBehaviour {

    #region Scenes name
    /// <summary>
    /// These must match the scene names in the build exactly.
    /// </summary>
    public const string GAME_SCENE = "GamePlay";
    public const string MAP_SCENE = "Map";
    public const string MAIN_SCENE = "MainMenu";
    #endregion

    #region Keys names
    /// <summary>
    /// String keys for saved values; a changed value would not match data stored under the old one.
    /// </summary>
    public const string LOCK_KEY = "key";
    public const string STAR_KEY = "star";
    public const string FIRST_GAME_CHECK = "checkFirst";
    public const string MONEY_KEY = "coin";
    public const string GOLDEN_RECORDS = "GOLDEN_RECORDS";
    public const string SOUND_KEY = "sound";
    public const string SFX_KEY = "sfx";
    #endregion

    #region PlayerState
    /// <summary>
    /// These share their values with other constants ("attack" and "idle" appear again below), so
    /// equal strings cannot tell the groups apart.
    /// </summary>
    public const string PLAYER_ATTACK = "attack";
    public const string PLAYER_IDLE = "idle";
    #endregion

    #region Other Scene Objects Names
    public const string NAME_SHADOW_PREFAB = "shadow";
    public const string NAME_HEALTH_BAR = "healthBar";
    #endregion

    #region Objecst Names
    public const string NAME_GUITARIST = "Guitarist";
    #endregion

    #region Enemies Trigger Names
    /// <summary>
    /// Compared with trigger object names, so the scene objects must carry exactly these names.
    /// </summary>
    public const string NAME_THROWABLE_TRIGGER = "ThrowableTrigger";
    public const string NAME_CHARGING_TRIGGER = "ChargingTrigger";
    public const string NAME_CLOWN_GET_OFF_TRIGGER = "ClownGetOffTrigger";
    public const string NAME_CANNON_IGNITE_TRIGGER = "CannonIgniteTrigger";
    public const string NAME_MAGICIAN_STOP_TRIGGER = "MagicianStopTrigger";
    #endregion

    #region Animator States

    /// <summary>
    /// Several values repeat across enemies ("walk" three times, "disappear" twice). Each constant
    /// only has to match the state or trigger name in its own animator.
    /// </summary>
    public const string ANIMATOR_STATE_ENEMY_DIE = "die";
    public const string ANIMATOR_STATE_ENEMY_CHARGE = "charge";
    public const string ANIMATOR_STATE_ENEMY_ATTACK = "attack";
    public const string ANIMATOR_STATE_ENEMY_THROW = "throw";
    public const string ANIMATOR_STATE_ENEMY_TRANSFORM = "transform";
    public const string ANIMATOR_STATE_ENEMY_BATS = "bats";
    public const string ANIMATOR_STATE_ENEMY_EFFECT = "effect";
    public const string ANIMATOR_STATE_ENEMY_WALK = "walk";

    public const string ANIMATOR_BUBBLE_POP = "bubblePop";
    public const string ANIMATOR_BUBBLE_WAS_POPPED = "bubbleWasPopped";
    public const string ANIMATOR_CAR_GET_OFF = "getoff";
    public const string ANIMATOR_CAR_GET_IN = "getin";
    public const string ANIMATOR_DOVE_FINISH_NOSEDIVE = "finish_nosedive";

    public const string ANIMATOR_MAGICIAN_SPELL = "castSpell";
    public const string ANIMATOR_MAGICIAN_BUNNY = "bunny";
    public const string ANIMATOR_MAGICIAN_DOVE = "dove";
    public const string ANIMATOR_MAGICIAN_TELEPORT = "teleport";
    public const string ANIMATOR_MAGICIAN_WALK = "walk";
    public const string ANIMATOR_MAGICIAN_IDLE = "idle";

    public const string ANIMATOR_CLOWN_CAR_REPEAT = "canRepeat";

    public const string ANIMATOR_IGNITE = "ignite";
    public const string ANIMATOR_KABOOM = "kaboom";

    public const string ANIMATOR_ACROBAT_SWING = "swing";
    public const string ANIMATOR_ACROBAT_PICKUP = "pickup";

    public const string ANIMATOR_GRAFFITI_PAINTING = "painting";
    public const string ANIMATOR_GRAFFITI_DISAPPEAR = "disappear";

    public const string ANIMATOR_ACROBAT_SWING_WITH_SNAKES = "swingWithSnakes";

    public const string ANIMATOR_TRAMP_WAKE_UP = "wakemeupwhenitsallover";
    public const string ANIMATOR_TRAMP_GO_TO_END = "goingtoendpoint";
    public const string ANIMATOR_TRAMP_DANCING = "dancing";
    public const string ANIMATOR_TRAMP_DANCE_ONCE = "danceonce";
    public const string ANIMATOR_TRAMP_ARRIVED_TO_BENCH = "arrivedtobench";
    public const string ANIMATOR_TRAMP_ARRIVED_TO_END = "arrivedtoendpoint";

    public const string ANIMATION_HOOLIGAN_HAS_BAT = "hasBat";
    public const string ANIMATION_HOOLIGAN_BAT_BREAK_EVENT = "batBreakEvent";

    public const string ANIMATOR_CROWD_DIVER_WALK = "walk";
    public const string ANIMATOR_CROWD_DIVER_DIVE = "dive";
    public const string ANIMATOR_CROWD_DIVER_FLY = "fly";

    public const string ANIMATOR_POLICEMAN_EAT = "eat";
    public const string ANIMATOR_CANNON_DISAPPEAR = "disappear";
    public const string ANIMATOR_CANNON_MAN_HIT = "hit";
    public const string ANIMATOR_NOTE_DISSOLVE = "NoteDissolve";

    public const string ANIMATOR_SNAKES_PILE_FALLEN = "fall";

    public const string ANIMATOR_GETS_SCARED = "getsScared"; 
    public const string ANIMATOR_GETS_BRAVE = "getsBrave";

    #endregion

    #region Animator Parameters
    /// <summary>
    /// Animator parameter names, which must match the parameters defined on the animator.
    /// </summary>
    public const string IS_COOLDOWN = "isCooldown";
    public const string COOLDOWN_END = "cooldownEnd";
    #endregion

    #region Sort Layer Values
    /// <summary>
    /// Sorting orders, where higher values draw on top. MapCoordinateToLayer yields 100 to 1100, so
    /// LAYER_ENEMIES equals its lowest value and LAYER_FLYING its highest. LAYER_DRACULA at 1600
    /// sits above every mapped value, and LAYER_BUTTERFLY at 600 equals the value for y = 0.
    /// </summary>
    public const int LAYER_BACKGROUND = 0;
    public const int LAYER_STAGE = 50;
    public const int LAYER_ENEMIES = 100;

    public const int LAYER_BUTTERFLY = 600;
    public const int LAYER_SKILLS = 720;
    public const int LAYER_FLYING = 1100;
    public const int LAYER_DRACULA = 1600;
    public const int LAYER_BAT_SHADOW = 1;

    /// <summary>
    /// Unlike the integers above, these are Unity layer names; "Default" is Unity's built-in layer.
    /// </summary>
    public const string LAYER_GHOST = "Ghost";
    public const string LAYER_DEFAULT = "Default";
    #endregion

    #region Shop Skills Names

    /// <summary>
    /// Each value is "COST " followed by the matching skill name below, for example
    /// COST_STAGE_HEALTH pairs with SCENE_HEALTH, "SCENE HP".
    /// </summary>
    public const string COST_ATTACK_DAMAGE = "COST ATTACK DAMAGE";
    public const string COST_CRITICAL_CHANCE = "COST CRITICAL CHANCE";
    public const string COST_RECOIL_POWER = "COST RECOIL POWER";
    public const string COST_DOUBLE_SHOT_CHANCE = "COST DOUBLE SHOT CHANCE";
    public const string COST_STAGE_HEALTH = "COST SCENE HP";
    public const string COST_BARRIERS = "COST BARRIERS ARMOR";
    #endregion

    #region Character's LOCK KEY

    /// <summary>
    /// ActivateMusicians and GetMusicianByKey compare these against each PlayerController's
    /// KeyMusician.
    /// </summary>
    public const string GUITARIST = "GUITARIST";
    public const string VOCALIST = "VOCALIST";
    public const string DRUMMER = "DRUMMER";
    public const string BASSIST = "BASSIST";
    #endregion

    #region
    public const string BANDEXPERIENCE = "BAND_EXPERIENCE";
    public const string BANDLEVEL = "BAND_LEVEL";
    public const string EXPERIENCE = "EXPERIENCE";
    public const string LEVEL = "Level";
    #endregion

    #region Tags
    /// <summary>
    /// Tag comparisons are exact, so each value must equal a tag defined in the project.
    /// </summary>
    public const string TAG_NOTE = "projectile";
    public const string TAG_ENEMY = "enemy";
    public const string TAG_DEATHZONE = "deathZone";
    public const string TAG_DRUMMER_PROJECTILE = "drummerProjectile";
    public const string TAG_SONIC_WAVE = "SonicWave";
    public const string TAG_BARRIERS = "Barriers";
    public const string TAG_STAGE = "Stage";
    public const string TAG_FLYING_NOTE_DESTINATION = "FlyingNoteDestination";
    public const string TAG_POPPED_NOTE_DESTINATION = "PoppedNoteDestination";
    public const string TAG_VOCALIST = "vocalist";
    public const string TAG_BACKGROUND = "Background";
    public const string TAG_STINK_CLOUD = "StinkCloud";
    public const string TAG_HEART_PROJECTILE = "HeartProjectile";
    #endregion

    #region Enviromental Objects Names
    /// <summary>
    /// Butterfly compares trigger object names with these strings, so the scene objects must be
    /// named the same, character for character.
    /// </summary>
    public const string NAME_BUTTERFLY_EXIT_TRIGGER = "Buttefly_ExitTrigger";
    public const string NAME_BUTTERFLY_FLYING_AREA = "Buttefly_FlyingArea";
    public const string NAME_BUTTERFLY_SPAWN_POINT = "Buttefly_SpawnPoint";
    #endregion


    #region UI animation parameters
    public const string ANIMATION_SPIN_BUTTON_MOTION = "StartMoving";
    public const string ANIMATION_TEXT_BUY = "TextBuy";
    public const string ANIMATOR_STATE_SPIN_BUTTON = "MOVE DOWN";
    #endregion

    #region Level Management 
    /// <summary>
    /// Fifteen levels per map across sixty levels gives four maps.
    /// </summary>
    public const int LEVELS_ON_MAP = 15;
    public const int NUMBER_OF_LEVELS = 60;
    #endregion

    /// <summary>
    /// The last zero-based level index of each map, 15 × n − 1: 14, 29, 44, 59.
    /// </summary>
    public const int END_LEVEL_HOMETOWN = 14;
    public const int END_LEVEL_CIRCUS = 29;
    public const int END_LEVEL_CITY = 44;
    public const int END_LEVEL_CEMETERY = 59;

    /// <summary>
    /// World-space width and height of the main camera's view, set in SetupCamera.
    /// </summary>
    public static Vector2 cameraSize;

    public static Vector2 cameraPosition;

    /// <summary>
    /// Static references shared by other scripts; each is set in GetReferences and replaced
    /// whenever a scene with this component loads.
    /// </summary>
    public static GameSetting instance;

    public static GameManager referenceGameManager;

    public static GameUIManager referenceUIManager;

    public static Stage referenceStage;

    /// <summary>
    /// Musician objects, each with a PlayerController whose key decides whether it is shown.
    /// </summary>
    [SerializeField]
    private List<GameObject> musiciansList;

    public const string SPENT_GOLDEN_RECORDS = "spentGoldenRecords";
    public const string KILLED_ENEMIES = "killedEnemies";
    public const string SPENT_MONEY = "spentMoney";
    public const string MASTER_OF_NACHOS_AND_MEGA_DRUMMER = "masterOfNachosAndMegaDrummer";
    public const string MEGA_DRUMMER = "megaDrummer";
    public const string CROWD_DIVER_ANDMEGA_DRUMMER = "crowdDiverAndMegaDrummer";

    public const string INVINICIBLE = "invinicible";

    public const string DAY_TOUR = "dayTour";
    public const string NIGHT_TOUR = "nightTour";
    public const string CEMETERY_TOUR = "cemeteryTour";

    #region Skill Names
    public const string ATTACK_DAMAGE = "ATTACK DAMAGE";
    public const string CRITICAL_CHANCE = "CRITICAL CHANCE";
    public const string RECOIL_POWER = "RECOIL POWER";
    public const string DOUBLE_SHOT_CHANCE = "DOUBLE SHOT CHANCE";
    public const string SCENE_HEALTH = "SCENE HP";
    public const string BARRIERS_ARMOR = "BARRIERS ARMOR";
    public const int BARRIER_UPGRADE_STEP = 5;
    #endregion

    /// <summary>
    /// References come first because other code reads the statics. The musician step also depends
    /// on SavedUnlockedMusicians.instance already existing.
    /// </summary>
    void Awake() {
        GetReferences();
        SetupCamera();
        ActivateMusicians();
    }

    void GetReferences() {
        instance = this;

        // FindObjectOfType returns null when no such object is in the scene.
        referenceGameManager = FindObjectOfType<GameManager>();
        referenceUIManager = FindObjectOfType<GameUIManager>();
        referenceStage = FindObjectOfType<Stage>();
    }

    void SetupCamera() {
        // orthographicSize is half the view height, and width is height times aspect. Size 5 at
        // 16:9 gives 10 high by about 17.78 wide.
        cameraSize = new Vector2(
           2f * Camera.main.aspect *
               Camera.main.orthographicSize,
           2f * Camera.main.orthographicSize);

        cameraPosition = Camera.main.transform.position;
    }

    void ActivateMusicians() {
        // Every entry needs a PlayerController. A musician whose key matches no branch, or whose
        // flag is false, is deactivated.
        foreach (var musician in musiciansList) {
            var key = musician.GetComponent<PlayerController>().KeyMusician;

            if (key == GUITARIST && SavedUnlockedMusicians.instance.guitarisIsUnlocked) {
                musician.SetActive(true);
            } else if (key == DRUMMER && SavedUnlockedMusicians.instance.drummerIsUnlocked) {
                musician.SetActive(true);
            } else if (key == VOCALIST && SavedUnlockedMusicians.instance.vocalistIsUnlocked) {
                musician.SetActive(true);
            } else if (key == BASSIST && SavedUnlockedMusicians.instance.bassistIsUnlocked) {
                musician.SetActive(true);
            } else {
                musician.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the first musician whose key equals the argument, or null if none matches.
    /// </summary>
    public GameObject GetMusicianByKey(string key) {
        foreach (var musician in musiciansList) {
            var musicianKey = musician.GetComponent<PlayerController>().KeyMusician;
            if (key == musicianKey) {
                return musician;
            }
        }
        return null;
    }

    /// <summary>
    /// Maps y in [−5, 5] to an order of 1100 down to 100, so lower objects draw in front. For
    /// example, y = 0 gives (0 + 5) × 100 = 500 and 1000 − 500 + 100 = 600; y = 5 gives 100; y = −5
    /// gives 1100.
    /// </summary>
    public static int MapCoordinateToLayer(float yPosition) {

        float valueToClap = yPosition.WithPrecision(3);

        // Values outside ±5 are clamped, so everything beyond that range shares an end value.
        float clampedYValue = Mathf.Clamp(valueToClap, -5, 5);

        float scaledValue = (clampedYValue + 5) * 100;

        return (int)(1000 - scaledValue + 100);
    }

    public static bool IsLastMapLevel() {
        // A new list is built on every call. The result is true only when the current level is the
        // last of its map.
        return (new List<int>() {
            END_LEVEL_HOMETOWN,
            END_LEVEL_CIRCUS,
            END_LEVEL_CITY,
            END_LEVEL_CEMETERY }).Contains(Data.instance.CurrentPlayedLevel);
    }
}
