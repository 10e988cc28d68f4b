/*
 * On Start, takes the background sprite from Data when one is set, moves to GameSetting's camera
 * position and stretches the sprite to fill the camera area.
 */
using UnityEngine;

public class ScaleBackground : MonoBehaviour
{
    [SerializeField]
    private Transform stage;

    private void Start()
    {
        if (Data.instance.BackgroundImage != null)
        {
            GetComponent<SpriteRenderer>().sprite = Data.instance.BackgroundImage;
        }

        transform.position = GameSetting.cameraPosition;

        SetBackgroundScale();
    }

    private void SetBackgroundScale()
    {
        transform.localScale = CalculateCameraScale();
    }

    private Vector2 CalculateCameraScale()
    {
        Vector2 spriteSize = GetComponent<SpriteRenderer>().sprite.rect.size;
        Vector2 spriteRealeSize = spriteSize / GetComponent<SpriteRenderer>().sprite.pixelsPerUnit;

        // Each axis is scaled separately; e.g. 1920×1080 px at 100 ppu is 19.2×10.8 units, and a
        // 17.8×10 camera gives about 0.93×0.93.
        return new Vector2(GameSetting.cameraSize.x / spriteRealeSize.x, GameSetting.cameraSize.y / spriteRealeSize.y);
    }
}
