/*
 * Holds the dove's state machine. The dove flies to a point, starts a nosedive through the attack
 * animation, nosedives with the animator frozen, and disperses when it dies. Die and SetDispering
 * restore the animator speed, stop coroutines, restore colours and disable the collider, so a
 * dying dove takes no further hits.
 */
using UnityEngine;

public class EnemyDoveAI : EnemyAIBase
{
    [HideInInspector] public DoveState doveState;

    public enum DoveState
    {
        FlyingToPoint,
        StartingNosedive,
        Nosediving,
        Dispersing
    }

    void OnEnable()
    {
        doveState = DoveState.FlyingToPoint;
    }

    public void Die()
    {
        doveState = DoveState.Dispersing;
        SetDying();
        enemyCore._Animator.SetTrigger("die");
        SetDispering();

        SetAIFlag(Modifiers.Fading, true);
    }

    public void SetAttacking()
    {
        doveState = DoveState.StartingNosedive;
        enemyCore._Animator.SetTrigger("attack");
    }

    public void SetNosediving()
    {
        doveState = DoveState.Nosediving;
        enemyCore._Animator.speed = 0f;
    }

    public void SetDispering()
    {
        enemyCore._Animator.speed = 1;
        doveState = DoveState.Dispersing;
        enemyCore.StopCoroutines();
        enemyCore._EnemyRenderer.BringBackColors();
        enemyCore._Collider2D.enabled = false;
    }

    public override bool CanMove()
    {
        return !IsImmobilized();
    }
}
