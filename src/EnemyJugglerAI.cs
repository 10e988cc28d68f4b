/*
 * Drives the juggler's throw cycle each frame. Once the movement component reports that the
 * current running point is reached, it raises the Throwing flag and the attack animation. A bubble
 * or autograph modifier resets the juggler instead.
 */
using UnityEngine;

public class EnemyJugglerAI : LandEnemyAI
{
    private EnemyJugglerMovement enemyJugglerMovement;

    protected override void Awake()
    {
        enemyJugglerMovement = GetComponent<EnemyJugglerMovement>();
        enemyCore            = GetComponent<EnemyCore>();
    }

    private void Update()
    {
        // The Throwing check keeps this from firing again every frame while the juggler stands at
        // the point. ResetJuggler in the movement component clears the flag again.
        if (!GetAIFlag(Modifiers.Throwing) && enemyJugglerMovement.HasAlreadyReachedPoint())
        {
            SetAIFlag(Modifiers.Throwing, true);
            enemyCore._Animator.SetBool("attack", true);
        }

        if (ShouldResetJuggler())
        {
            enemyJugglerMovement.ResetJuggler();
        }
    }

    private bool ShouldResetJuggler()
    {
        return GetAIFlagsOR(
            Modifiers.CaughtInBubble,
            Modifiers.SeekingAutograph
        );
    }

    public override bool CanMove()
    {
        return AreModifiersEmpty() && !enemyJugglerMovement.isPushingBack;
    }
}
