/*
 * Movement of an enemy that walks on the ground. By default it walks left, toward the stage, while
 * its AI allows. A recoil pushes it right until it reaches pushedBackCoordinate; subclasses that
 * work out their own step apply that push the same way. A drummer shot makes it jump back and
 * stuns it for a while: the StunnedByDrummer flag is set, the stun pointer shows and the animator
 * stops.
 */
using System.Collections;
using UnityEngine;

public class LandEnemyMovement : EnemyMovementBase
{
    [HideInInspector] public bool isPushingBack;
    protected float pushedBackCoordinate;

    private const float pushBackSpeed = 5f;
    private const float drummerJumpDistance = 1f;
    private const float drummerStunTime = 2f;

    #region Unity methods
    protected override void OnEnable()
    {
        base.OnEnable();

        isPushingBack = false;
        TurnStunPointerOff();
    }
    #endregion

    #region Methods
    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        Vector3 deltaPosition = Vector3.zero;

        if (ai.CanMove())
        {
            deltaPosition += Vector3.left * CurrentMoveSpeed * Time.deltaTime;
        }

        if (isPushingBack && !ai.IsFadingOrDying())
        {
            if (transform.position.x < pushedBackCoordinate)
                deltaPosition += new Vector3(pushBackSpeed, 0, 0) * Time.deltaTime;
            else
                isPushingBack = false;
        }

        return deltaPosition;
    }

    /// <summary>
    /// Pushes the enemy back until it has moved the given distance to the right.
    /// </summary>
    public void PushBack(float distance)
    {
        pushedBackCoordinate = transform.position.x + distance;
        isPushingBack = true;
    }

    public override void RecoilAfterDrummerShot()
    {
        if (!CanRecoil())
            return;

        StartCoroutine(EnemyJump());
    }

    /// <summary>
    /// Dead enemies and enemies already held by a stun, bubble, charm or acrobat do not recoil.
    /// </summary>
    protected bool CanRecoil()
    {
        return enemyCore.IsAlive() && !enemyCore._EnemyAI.HasAnySpecialEffects();
    }

    public void SetStunned(bool isStunned)
    {
        EnemyAIBase ai = enemyCore._EnemyAI;
        ai.SetAIFlag(EnemyAIBase.Modifiers.StunnedByDrummer, isStunned);

        if (isStunned)
        {
            if (stunPointer != null)
                stunPointer.SetActive(true);

            enemyCore._Animator.speed = 0f;
        }
        else
        {
            TurnStunPointerOff();

            // As with the red stun, the animator restarts only when no other effect holds it.
            if (!ai.HasAnySpecialEffects() && !ai.GetAIFlag(EnemyAIBase.Modifiers.RedStunned))
                enemyCore._Animator.speed = 1f;
        }
    }
    #endregion

    #region Coroutines
    protected IEnumerator EnemyJump()
    {
        PushBack(drummerJumpDistance);
        SetStunned(true);

        yield return new WaitForSeconds(drummerStunTime);

        SetStunned(false);
    }
    #endregion
}
