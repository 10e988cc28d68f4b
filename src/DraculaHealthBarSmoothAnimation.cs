/*
 * Sets the bar's width to the share of Dracula's bats left, keeping its height; for example, 3 of
 * 6 bats gives half of the saved full width.
 */
using UnityEngine;

public class DraculaHealthBarSmoothAnimation : HealthBarSmoothAnimation
{
    private DraculaController draculaController;

    protected override void Awake()
    {
        base.Awake();
        draculaController = GetComponentInParent<DraculaController>();
    }

    protected override void HandleBar()
    {
        // The bat count is cast to float so the ratio is fractional rather than integer division.
        Vector2 newHealthBarScale = new Vector2((float)draculaController.BatNumber / draculaController.maxBatNumber * enemyHealthGUI.SaveScaleX,
            transform.localScale.y);
        transform.localScale = newHealthBarScale;
    }
}
