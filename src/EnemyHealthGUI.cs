/*
 * Tints an enemy health bar sprite by remaining health: green on every enable, yellow below 75%,
 * red below 40%, and zero width when the health ratio is negative. With a maximum of 100, health
 * 50 turns yellow and 30 turns red, while exactly 40 changes nothing because both comparisons are
 * strict.
 */
using UnityEngine;

public class EnemyHealthGUI : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private float saveScaleX = .3f;

    public float SaveScaleX { get => saveScaleX; }

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        SetHealthBarColor(Color.green);
        // Overwrites the inspector value with the scale the object actually has at start.
        saveScaleX = transform.localScale.x;
    }

    private void OnEnable()
    {
        SetHealthBarColor(Color.green);
    }

    public void UpdateHealthGUI(float currentHealth, float maxHealth)
    {
        float currentHealthPercentage = currentHealth / maxHealth;
        if (currentHealthPercentage >= 0)
        {
            if (currentHealth < maxHealth * .75 && currentHealth > maxHealth * .4)
            {
                SetHealthBarColor(Color.yellow);
            }
            else if (currentHealth < maxHealth * .4)
            {
                SetHealthBarColor(Color.red);
            }
        }
        else
        {
            transform.localScale = new Vector2(0, transform.localScale.y);
        }
    }

    public void SetHealthBarColor(Color color)
    {
        if (!spriteRenderer)
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        spriteRenderer.color = color;
    }
}
