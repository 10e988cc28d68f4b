/*
 * Fan projectile that moves left while growing each frame. When it touches a shot with any of
 * three projectile tags, it disables that shot and places a pooled hit effect where the shot was.
 * Start registers the hit effect prefab with the pool and stores the scale. OnEnable turns the
 * collider back on and restores that stored scale, so a reused instance starts small again.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class TechnoFanProjectile : MonoBehaviour
{
    [SerializeField] private float projectileVelocity = 100f;

    [SerializeField] private GameObject onHitProjectile;

    public const int maxProjectilesAchievementValue = 10;

    /// <summary>
    /// Those are mesh default scales.
    /// </summary>
    private Vector3 defaultScale;

    /// <summary>
    /// Growth per second: after one second, X has grown by 0.075, Y by 0.2 and Z by about 1.
    /// </summary>
    private Vector3 scaleMultiplier = new Vector3(0.075f, 0.2f, 1.005f);

    private const int onHitProjectileAverageNumber = 10;

    private void Start()
    {
        defaultScale = transform.localScale;
        Pool.instance.RegisterObjectPrefab(onHitProjectile, onHitProjectileAverageNumber);
    }

    private void OnEnable()
    {
        GetComponent<Collider2D>().enabled = true;
        if (defaultScale != Vector3.zero)
            transform.localScale = defaultScale;
    }

    private void Update()
    {
        transform.localScale += scaleMultiplier * Time.deltaTime;
        transform.position += Vector3.left * (projectileVelocity * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (CheckTag(other))
        {
            other.gameObject.SetActive(false);
            // Places the effect one unit along negative Z from the removed shot.
            Pool.instance.DrawObjectInstanceFromPool(onHitProjectile).transform.position = other.transform.position + Vector3.back;
        }
    }

    private static bool CheckTag(Collider2D other)
    {
        return (other.CompareTag("projectile") ||
            other.CompareTag("drummerProjectile") ||
            other.CompareTag("HeartProjectile"));
    }
}
