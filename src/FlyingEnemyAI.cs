/*
 * AI of a flying enemy: it flies, and so moves, while no stun, bubble, charm, red stun, fading or
 * dying holds it.
 */
using UnityEngine;

public class FlyingEnemyAI : EnemyAIBase
{
    public bool CanFly()
    {
        return !IsImmobilized();
    }

    public override bool CanMove()
    {
        return CanFly();
    }
}
