/*
 * The cloud of the tramp's scene. Each frame its sprite's alpha moves toward TargetAlpha;
 * ReturnToNormalAlpha sets the target back to the alpha the sprite started with.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class TrampCloudController : MonoBehaviour
{
    [SerializeField] private float fadeSpeed = 2f;

    private SpriteRenderer spriteRenderer;
    private float normalAlpha;

    public float TargetAlpha { get; set; }

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        normalAlpha = spriteRenderer.color.a;
        TargetAlpha = normalAlpha;
    }

    private void Update()
    {
        float alpha = Mathf.Lerp(spriteRenderer.color.a, TargetAlpha, fadeSpeed * Time.deltaTime);
        spriteRenderer.color = spriteRenderer.color.SetAlpha(alpha);
    }

    public void ReturnToNormalAlpha()
    {
        TargetAlpha = normalAlpha;
    }
}
