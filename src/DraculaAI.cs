using UnityEngine;

public class DraculaAI : LandEnemyAI {

    [HideInInspector] public bool isTransforming;
    /// <summary>
    /// Movement also stops while isTransforming is set.
    /// </summary>
    public override bool CanMove()
    {
        return !IsFadingOrDying() && !IsImmobilized() && !isTransforming;
    }
}
