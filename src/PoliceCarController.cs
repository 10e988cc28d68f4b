/*
 * Drives the police car's side of the police event. When the car finishes moving, it asks
 * PoliceEventController for the next state. It creates the policeman the first time he gets out
 * and reuses that same instance on later trips, carrying his health across through
 * PolicemanHealth. Player projectiles that touch the car are deactivated and replaced by a pooled
 * hit effect. _EventController must be assigned before the car moves, because OnArrived reads it.
 */
using UnityEngine;

public class PoliceCarController : MonoBehaviour {
    [SerializeField] private GameObject policemanPrefab;
    [SerializeField] private Transform policemanSpawnPoint;
    [SerializeField] private GameObject onHitProjectile;

    private PoliceCarMovement policeCarMovement;
    private EnemyDonutAttack enemyDonutAttack;
    private EnemyPolicemanAI policemanAI;
    private Animator animator;

    /// <summary>
    /// Number of hit-effect instances registered with the pool for onHitProjectile.
    /// </summary>
    private const int onHitProjectileAverageCount = 8;

    public Vector3 PolicemanSpawnPoint => policemanSpawnPoint.position;
    public float PolicemanHealth { get; set; }
    public PoliceEventController _EventController { get; set; }

    private void Awake() {
        policeCarMovement = GetComponent<PoliceCarMovement>();
        animator = GetComponent<Animator>();
        enemyDonutAttack = GetComponent<EnemyDonutAttack>();
        Pool.instance.RegisterObjectPrefab(onHitProjectile, onHitProjectileAverageCount);
        // Unsubscribed in OnDestroy, so the movement component never calls back into a destroyed
        // car.
        policeCarMovement.OnArrived += OnArrived;
    }

    private void OnDestroy() {
        policeCarMovement.OnArrived -= OnArrived;
    }

    private void OnArrived() {
        // Arriving after backing up hides the car, and PoliceEventController brings it back later.
        if(_EventController.State == PoliceEventController.EventState.CarBackingUp) {
            _EventController.SetHidden();
            return;
        }

        // The integer Random.Range excludes its maximum, so the value is 0 to 5. Results 0 and 1
        // (two in six) throw from the car; the other four let the policeman get out.
        var idleActionNumber = Random.Range(0, 6);
        if(idleActionNumber < 2) {
            _EventController.SetCarThrowing();
            return;
        }
        _EventController.SetPolicemanGettingOut();
    }

    private void OnEnable() {
        // Sorting order comes from the car's y position plus 0.1, recomputed each time the car is
        // enabled again after hiding.
        GetComponent<SpriteRenderer>().sortingOrder = GameSetting.MapCoordinateToLayer(transform.position.y + 0.1f);
    }

    public void SetAnimatorTrigger(string triggerName) {
        animator.SetTrigger(triggerName);
    }

    /// <summary>
    /// Gives every policeman component the same event controller, registers him with it, and
    /// records his starting health so OnGetOff can restore it.
    /// </summary>
    private void SpawnPoliceman() {
        policemanAI = Instantiate(policemanPrefab, transform.parent).GetComponent<EnemyPolicemanAI>();
        policemanAI.transform.position = PolicemanSpawnPoint;
        policemanAI.EventControllerController = _EventController;
        policemanAI.GetComponent<EnemyPolicemanMovement>().EventControllerController = _EventController;
        policemanAI.GetComponent<EnemyPolicemanController>().EventController = _EventController;
        policemanAI.GetComponent<EnemyDonutAttack>().EventControllerController = _EventController;
        _EventController.SetPolicemanController(policemanAI.GetComponent<EnemyPolicemanController>());
        PolicemanHealth = policemanAI.GetComponent<EnemyHealth>().CurrentHealthPoints;
    }

    /// <summary>
    /// Spawns the policeman only on the first call. Later calls reactivate him at the spawn point
    /// with the health saved by SetPolicemanGettingIn.
    /// </summary>
    public void OnGetOff() {
        if(policemanAI == null) {
            SpawnPoliceman();
        }

        policemanAI.gameObject.SetActive(true);
        policemanAI.transform.position = PolicemanSpawnPoint;
        policemanAI.GetComponent<EnemyHealth>().currentHealthPoints = PolicemanHealth;

        _EventController.SetPolicemanWalking();
    }

    public void DonutAttack() {
        enemyDonutAttack.Throw();
        _EventController.SetActionAfterCarDonutAttack();
    }

    /// <summary>
    /// Projectiles tagged drummerProjectile or projectile are consumed by the car, and a hit effect
    /// is drawn from the pool at their position.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if(other.CompareTag("drummerProjectile") || other.CompareTag("projectile")) {
            other.gameObject.SetActive(false);
            var hitProjectile = Pool.instance.DrawObjectInstanceFromPool(onHitProjectile);
            hitProjectile.transform.position = other.transform.position;

        }
    }
}
