/*
 * Moves the magician straight left at its current speed while its AI allows movement. A drummer
 * recoil does not push the magician back. Instead it drops to Idle and restarts the controller's
 * cooldown, which either resumes walking or queues another attack.
 */
using UnityEngine;

public class EnemyMagicianMovement : LandEnemyMovement
{
    private EnemyMagicianAI magicianAI;
    private EnemyMagicianController enemyMagicianController;

    protected override void Awake()
    {
        base.Awake();
        magicianAI = GetComponent<EnemyMagicianAI>();
        enemyMagicianController = GetComponent<EnemyMagicianController>();
    }

    protected override Vector3 GetDeltaPosition(EnemyAIBase ai)
    {
        return magicianAI.CanMove() ? 
            Vector3.left * Time.deltaTime * CurrentMoveSpeed : Vector3.zero;
    }

    public override void RecoilAfterDrummerShot()
    {
        magicianAI.magicianState = EnemyMagicianAI.MagicianState.Idle;
        enemyMagicianController.StartCoroutine(enemyMagicianController.AfterSkillCooldown());
    }
}
