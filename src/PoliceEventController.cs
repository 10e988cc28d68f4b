/*
 * Central state machine for the police event. Setter methods change State and fire the matching
 * animator trigger or movement target on the car or the policeman. The car and policeman
 * components read State and call back here (OnArrived, OnGetOff, OnPolicemanArrived and others) to
 * choose the next step, often at random. The car and the policeman are each created once and
 * reused: they are deactivated and reactivated rather than respawned. Hiding starts a coroutine on
 * this controller that spawns hooligans and later brings the car back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PoliceEventController : MonoBehaviour {
    public enum EventState {
        CarArriving,
        CarBackingUp,
        CarThrowing,
        PolicemanGettingOut,
        PolicemanThrowing,
        PolicemanEating,
        PolicemanWalking,
        PolicemanWalkingBack,
        PolicemanGettingIn,
        Hidden,
        Dead
    }

    [SerializeField] private Transform startPosition;
    [SerializeField] private GameObject policeCarPrefab;
    [SerializeField] private GameObject hooliganWithDogPrefab;
    [SerializeField] private GameObject hooliganPrefab;
    /// <summary>
    /// Serialized but hidden. Both references are filled at runtime, by SpawnPoliceCar and
    /// SetPolicemanController.
    /// </summary>
    [SerializeField, HideInInspector] private PoliceCarController policeCarController; 
    [SerializeField, HideInInspector] private EnemyPolicemanController policemanController; 

    private EnemiesManager enemiesManager;

    public bool IsBoosted { get; set; }
    public EventState State { get; private set; }
    public bool IsStarted { get; set; } = false;

    /// <summary>
    /// The enemies manager must be found here because SpawnHooligans uses it later. State is set
    /// before the car exists, so the car's first Update already sees CarArriving.
    /// </summary>
    public void StartEvent() {
        IsStarted = true;
        enemiesManager = FindObjectOfType<EnemiesManager>();
        SetCarArriving();
        SpawnPoliceCar();
    }

    private void SpawnPoliceCar() {
        var policeCar = Instantiate(policeCarPrefab, transform);
        policeCarController = policeCar.GetComponent<PoliceCarController>();
        policeCarController.transform.position = GetCarStartPosition();
        policeCarController._EventController = this;
        policeCarController.GetComponent<PoliceCarMovement>().EventControllerController = this;
    }

    private Vector3 GetCarStartPosition() {
        // Vertical offset of ±1.5 from the start transform, so each entry takes a different lane.
        var randomPositionOffset = Vector3.up * Random.Range(-1.5f, 1.5f);
        return startPosition.position + randomPositionOffset;
    }

    public void SetPolicemanController(EnemyPolicemanController policemanController) {
        this.policemanController = policemanController;
    }

    /// <summary>
    /// Runs on this controller rather than on the car, so it keeps running while the car is
    /// inactive. With a timeout of 10, hooligans spawn after 1 second and the car returns after 11
    /// seconds.
    /// </summary>
    private IEnumerator HiddenTimeout(float timeoutTime) {
        yield return new WaitForSeconds(timeoutTime * 0.1f);
        SpawnHooligans();
        yield return new WaitForSeconds(timeoutTime);
        BringBackPoliceCar();
        SetCarArriving();
    }

    private void SpawnHooligans() {
        // The integer ranges exclude their maximum: 1 to 4 plain hooligans and 0 to 2 hooligans
        // with dogs.
        var spawnedHooligans = enemiesManager.SpawnEnemies(hooliganPrefab, Random.Range(1, 5));
        spawnedHooligans.AddRange(enemiesManager.SpawnEnemies(hooliganWithDogPrefab, Random.Range(0, 3)));
    }

    private void BringBackPoliceCar() {
        policeCarController.transform.position = GetCarStartPosition();
        // Reactivating the car re-rolls its arrival target and sorting order in the car
        // components' OnEnable methods.
        policeCarController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Arriving during PolicemanWalkingBack means he reached the car. Otherwise he reached his walk
    /// target and picks an action.
    /// </summary>
    public void OnPolicemanArrived() {
        if(State == EventState.PolicemanWalkingBack) {
            SetPolicemanGettingIn();
        } else {
            SetActionAfterWalkedToAPoint();
        }
    }

    public void OnCarFinishedAttack() {
        // Values 0 to 3: 0 backs the car up (1/4), 1 throws again (1/4), and 2 or 3 let the
        // policeman out (1/2).
        switch(Random.Range(0, 4)) {
            case 0: {
                SetCarBackingUp(); 
                break;
            }
            case 1: {
                SetCarThrowing();
                break;
            }
            default: {
                SetPolicemanGettingOut();
                break;
            }
        }
    }

    public void SetCarArriving() {
        State = EventState.CarArriving;
    }

    public void SetCarBackingUp() {
        State = EventState.CarBackingUp;
        policeCarController.GetComponent<PoliceCarMovement>().SetToBackingUp();
    }

    public void SetCarThrowing() {
        State = EventState.CarThrowing;
        policeCarController.SetAnimatorTrigger("attack");
    }

    public void SetPolicemanGettingOut() {
        State = EventState.PolicemanGettingOut;
        policeCarController.SetAnimatorTrigger("getoff");
    }

    public void SetPolicemanThrowing() {
        State = EventState.PolicemanThrowing;
        policemanController.SetAnimatorTrigger("throw");
    }

    public void SetPolicemanEating() {
        State = EventState.PolicemanEating;
        policemanController.SetAnimatorTrigger("eat");
    }

    /// <summary>
    /// The walk target is 3 to 5 units left and 0 to 1 unit below the car's spawn point, with the
    /// sprite flipped to face that way.
    /// </summary>
    public void SetPolicemanWalking() {
        State = EventState.PolicemanWalking;
        var xRandomOffset = Random.Range(3f, 5f);
        var yRandomOffset = Random.Range(0f, 1f);
        var randomOffsetVector = Vector3.left * xRandomOffset + Vector3.down * yRandomOffset;
        policemanController.GetComponent<EnemyPolicemanMovement>().TargetPosition =
            policeCarController.PolicemanSpawnPoint + randomOffsetVector;
        policemanController.GetComponent<EnemyRendererManager>().FlipEnemySprite(1);
    }

    public void SetPolicemanWalkingBack() {
        State = EventState.PolicemanWalkingBack;
        policemanController.GetComponent<EnemyPolicemanMovement>().TargetPosition =
            policeCarController.PolicemanSpawnPoint;
        // Flips the sprite the opposite way from SetPolicemanWalking, so he faces the car.
        policemanController.GetComponent<EnemyRendererManager>().FlipEnemySprite(-1);
    }

    public void SetPolicemanGettingIn() {
        State = EventState.PolicemanGettingIn;
        // Health is saved before the policeman is deactivated, so OnGetOff can restore it next
        // time.
        policeCarController.PolicemanHealth = policemanController.GetComponent<EnemyHealth>().CurrentHealthPoints;
        policemanController.gameObject.SetActive(false);
        policeCarController.SetAnimatorTrigger("getin");
    }

    public void SetHidden() {
        State = EventState.Hidden;
        var timeoutTime = Random.Range(8f, 12f);
        // The coroutine starts before the car is deactivated, on this controller, so hiding does
        // not stop it. The timeout is 8 to 12 seconds.
        StartCoroutine(HiddenTimeout(timeoutTime));
        policeCarController.gameObject.SetActive(false);
    }

    public void SetDead() {
        State = EventState.Dead;
        // Fades the car out and destroys it, adding an ObjectFader if none exists.
        policeCarController.gameObject.GetOrAddComponent<ObjectFader>().Run(0.01f, 0.01f,
            ObjectFader.ActionAfterFadeOut.Destroy);
    }

    public void SetActionAfterWalkedToAPoint() {
        // Without the boost he always eats. With it, he throws or eats with even odds.
        if(!IsBoosted) {
            SetPolicemanEating();
        } else {
            var eatOrThrow = Random.Range(0, 2);
            if(eatOrThrow == 0) {
                SetPolicemanThrowing();
            } else {
                SetPolicemanEating();
            }
        }
    }

    public void SetActionAfterCarDonutAttack() {
        // Values 0 to 2 choose getting out, throwing again, or backing up, one third each.
        switch(Random.Range(0, 3)) {
            case 0: {
                SetPolicemanGettingOut();
                break;
            }
            case 1: {
                SetCarThrowing();
                break;
            }
            default: {
                SetCarBackingUp();
                break;
            }
        }
    }
}
