/*
 * Flies a projectile from its spawn point toward a randomly chosen PlayerCharmEffect in the scene,
 * and calls Charm on it once close enough. Update picks a target lazily through SetupTarget, which
 * sets a straight-line heading and the sprite rotation once. The projectile then moves at a
 * constant speed until it is within one unit of the target. Hits from objects tagged projectile
 * fade its sprite alpha step by step until it deactivates, while a drummerProjectile hit
 * deactivates it at once.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class EnemyCharmProjectile : MonoBehaviour
{
    [SerializeField] private float speed = 3f;
    /// <summary>
    /// Alpha removed by each "projectile" hit. For example, from alpha 0.3 one hit leaves 0.1, and
    /// the next gives -0.1, which deactivates the object.
    /// </summary>
    [SerializeField] private float noteHitDelta = 0.2f;

    private Vector3 velocity;
    private bool canFly;
    private Color savedColor;

    private Animator animator;
    private BoxCollider2D boxCollider;
    private SpriteRenderer spriteRenderer;

    private const string ANIMATOR_HIT = "hit";

    private PlayerCharmEffect[] playerCharmEffects;
    private PlayerCharmEffect targetPlayerCharmEffect;

    void Awake()
    {
        animator = GetComponent<Animator>();
        boxCollider = GetComponent<BoxCollider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Captured once here so that OnEnable can restore the colour after hits have faded it.
        savedColor = spriteRenderer.color;
        FindCharmEffects();
    }

    private void OnEnable()
    {
        canFly = true;
        boxCollider.enabled = true;
        spriteRenderer.color = savedColor;
    }

    void Update()
    {
        if (targetPlayerCharmEffect == null)
        {
            SetupTarget();
        }

        if (canFly)
        {
            transform.position += velocity * speed * Time.deltaTime;
            // A squared distance under 1 means the projectile is within one unit of the target's
            // own position, not of the lowered point it aimed at.
            if ((transform.position - targetPlayerCharmEffect.transform.position).sqrMagnitude < 1f)
            {
                HitTarget();
            }
        }
    }

    public void SetupTarget()
    {
        FindCharmEffects();
        targetPlayerCharmEffect = playerCharmEffects[Random.Range(0, playerCharmEffects.Length)];
        var targetOffset = Vector3.down * 0.5f;
        var direction = targetPlayerCharmEffect.transform.position - transform.position + targetOffset;
        velocity = direction.normalized;
        var angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(Vector3.forward * angle);
    }

    private void FindCharmEffects()
    {
        if (playerCharmEffects == null)
        {
            playerCharmEffects = FindObjectsOfType<PlayerCharmEffect>();
        }
    }

    private void HitTarget()
    {
        canFly = false;
        boxCollider.enabled = false;
        animator.SetTrigger(ANIMATOR_HIT);
        targetPlayerCharmEffect.Charm();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("projectile"))
        {
            var bufAlpha = spriteRenderer.color.a - noteHitDelta;
            if (bufAlpha < 0)
            {
                gameObject.SetActive(false);
            }
            else
            {
                spriteRenderer.color = spriteRenderer.color.SetAlpha(bufAlpha);
            }
        }
        else if (other.CompareTag("drummerProjectile"))
        {
            gameObject.SetActive(false);
        }
    }
}
