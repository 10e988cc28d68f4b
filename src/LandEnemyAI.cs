/*
 * AI of an enemy that walks on the ground. It walks only while no state at all is set, and it
 * repels its neighbours while walking or while its only state is a melee attack, so attackers at
 * the stage do not pile up. Subclasses narrow both checks with their own states.
 */
using UnityEngine;

public class LandEnemyAI : EnemyAIBase
{
    public override bool CanMove()
    {
        return AreModifiersEmpty();
    }

    public override bool CanRepel()
    {
        return AreModifiersEmpty() || IsOnlyAttacking();
    }
}
