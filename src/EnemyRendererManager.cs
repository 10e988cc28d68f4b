/*
 * Controls how an enemy and its shadow are drawn: colour, sorting order, visibility, facing and a
 * fade-out. Renderers are looked up on first need and cached, and the shadow is the child named
 * shadow. On every physics step the sorting order follows the enemy's y position, with the shadow
 * one above the body. While the AI's Fading flag is set, each frame moves alpha toward zero until
 * it drops below a threshold, and then the enemy is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(EnemyCore))]
[RequireComponent(typeof(Renderer))]
[DisallowMultipleComponent]
public class EnemyRendererManager : MonoBehaviour
{
    protected Renderer[] renderers;
    protected SpriteRenderer shadowSpriteRenderer;
    protected EnemyCore enemyCore;

    public Color colorGetHit = Color.red;
    public Color colorNormal = Color.white;

    [SerializeField]
    private bool shouldUpdateLayer = true;

    void Awake()
    {
        GetRenderers();
        enemyCore = GetComponent<EnemyCore>();
    }

    protected void OnEnable()
    {
        // Restores normal colours on every re-enable, undoing a hit tint or a finished fade.
        BringBackColors();
    }

    private void FixedUpdate()
    {
        UpdateLayer();
    }

    void Update()
    {
        if (enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.Fading))
        {
            FadeEnemy();
        }
    }

    public virtual void BringBackColors()
    {
        GetRenderers();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.color = colorNormal;
        }
        shadowSpriteRenderer.color = new Color(0, 0, 0, .5f);
    }

    public void SetRenderersLayer(int layerNo)
    {
        GetRenderers();
        // All renderers always get the same order, so checking the first is enough to skip
        // redundant writes.
        if (renderers[0].sortingOrder == layerNo)
        {
            return;
        }

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].sortingOrder = layerNo;
        }
        shadowSpriteRenderer.sortingOrder = layerNo + 1;
    }

    public void UpdateLayer()
    {
        if (shouldUpdateLayer)
        {
            SetRenderersLayer(GameSetting.MapCoordinateToLayer(transform.position.y));
        }
    }

    public void SetRenderersEnabled(bool shouldEnable)
    {
        GetRenderers();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = shouldEnable;
        }
    }

    public void SetRenderersColor(Color currentEnemyColor)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] != null)
            {
                renderers[i].material.color = currentEnemyColor;
            }
        }
    }

    public void FlipEnemySprite(float towardsValue)
    {
        // Keeps the scale magnitude and takes only the sign from towardsValue; Mathf.Sign returns
        // 1 for zero, so zero gives a positive scale.
        float xScaleValue = Mathf.Abs(transform.localScale.x);
        transform.localScale = new Vector3(xScaleValue * Mathf.Sign(towardsValue), transform.localScale.y, transform.localScale.z);
    }

    protected virtual void FadeEnemy()
    {
        var fadeAmount = .03f;
        var minimalFadeValue = .04f;
        // Each frame keeps 97% of the first renderer's alpha and copies it to all renderers: from
        // 1 it goes to 0.97 and 0.94, and after about 106 frames it falls below .04, at which
        // point the enemy is disabled.
        var curentAlpha = Mathf.LerpUnclamped(renderers[0].material.color.a, 0f, fadeAmount);

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material.color = renderers[0].material.color.SetAlpha(curentAlpha);
        }
        shadowSpriteRenderer.color = shadowSpriteRenderer.color.SetAlpha(Mathf.LerpUnclamped(shadowSpriteRenderer.color.a, 0f, fadeAmount));

        if (curentAlpha < minimalFadeValue)
        {
            enemyCore.Disable();
        }
    }

    protected void GetRenderers()
    {
        // Filled once, so renderers added to the hierarchy later are not picked up.
        if (renderers != null)
        {
            return;
        }
        renderers = GetComponentsInChildren<Renderer>();
        shadowSpriteRenderer = transform.Find("shadow").GetComponent<SpriteRenderer>();
    }
}
