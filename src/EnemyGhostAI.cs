/*
 * Drives the ghost's charge cycle. The ghost walks up while on the layer named Ghost. Entering the
 * ChargingTrigger collider switches it to the Default layer and starts the charge animation.
 * Hitting the stage or armored barriers attacks that object, sends the ghost backing up and
 * returns it to the Ghost layer. Repelling is never allowed, and movement stops while fading,
 * dying or under any special effect.
 */
using UnityEngine;

public class EnemyGhostAI : LandEnemyAI
{
    [HideInInspector] public GhostState ghostState;

    private EnemyGhostAttack enemyGhostAttack;

    public enum GhostState
    {
        WalkingUp,
        PreparingToCharge,
        Charging,
        BackingUp
    }

    void OnEnable()
    {
        ghostState = GhostState.WalkingUp;
        enemyGhostAttack = GetComponent<EnemyGhostAttack>();
    }

    public void SetInvincible(bool isInvincible)
    {
        gameObject.layer = LayerMask.NameToLayer(isInvincible ? "Ghost" : "Default");
    }

    private bool CanPrepareToCharge(Collider2D other)
    {
        return other.name == "ChargingTrigger" && ghostState == GhostState.WalkingUp;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (CanPrepareToCharge(other))
        {
            ghostState = GhostState.PreparingToCharge;
            SetInvincible(false);
            enemyCore._Animator.SetBool("charge", true);
        }
        else if (other.CompareTag("Stage") || other.CompareTag("BARRIERS ARMOR"))
        {
            enemyGhostAttack.Attack(other.gameObject);
            ghostState = GhostState.BackingUp;
            SetInvincible(true);
            enemyCore._Animator.SetBool("charge", false);
        }
    }

    public override bool CanMove()
    {
        return !IsFadingOrDying() && !HasAnySpecialEffects();
    }

    public override bool CanRepel()
    {
        return false;
    }
}
