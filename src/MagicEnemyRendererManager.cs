/*
 * Adds dissolve shader control to the first renderer's material: restoring colors resets the
 * dissolve amount to 0 and the tint to white.
 */
using UnityEngine;

public class MagicEnemyRendererManager : EnemyRendererManager
{
    private const string DISSOLVING_AMOUNT = "_DissolvingAmount";
    private const string COLOR = "_Color";

    public override void BringBackColors()
    {
        base.BringBackColors();
        
        renderers[0].material.SetFloat(DISSOLVING_AMOUNT, 0f);
        renderers[0].material.SetColor(COLOR, Color.white);
    }

    protected override void FadeEnemy()
    {
        base.FadeEnemy();

        const float amountChanging = .03f;
        // LerpUnclamped toward 0 by 0.03 gives 0.97 of the alpha, so alpha 1 yields a dissolve of
        // 0.03 and alpha 0.5 yields 0.515.
        float dissolvingAmounFinal = 1f - Mathf.LerpUnclamped(
                                         renderers[0].material.color.a, 
                                         0f, 
                                         amountChanging);
        renderers[0].material.SetFloat(DISSOLVING_AMOUNT, dissolvingAmounFinal);
    }
}
