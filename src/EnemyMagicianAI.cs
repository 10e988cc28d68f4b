/*
 * Holds the magician's three-state mode, which resets to WalkingUp on enable. The magician may
 * move only while walking up and not immobilized.
 */
using UnityEngine;

public class EnemyMagicianAI : EnemyAIBase
{
    [HideInInspector]
    public MagicianState magicianState;

    private void OnEnable()
    {
        magicianState = MagicianState.WalkingUp;
    }

    public enum MagicianState
    {
        Idle,
        WalkingUp,
        UsingSkill
    }

    public override bool CanMove()
    {
        return !IsImmobilized() && magicianState == MagicianState.WalkingUp;
    }
}
