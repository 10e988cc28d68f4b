/*
 * A Dracula bat that, when killed, resets its effects, plays its death animation without
 * collision, and reports its GameObject to the scene's DraculaController.
 */
using UnityEngine;

public class DraculaBatController : FlyingEnemyController
{
    private DraculaController draculaController;

    protected override void Awake()
    {
        base.Awake();
        draculaController = FindObjectOfType<DraculaController>();
    }

    public override void PlayerKillsEnemy()
    {
        // Dynamic lets physics move the dying bat. The collider is disabled further down.
        enemyCore._Rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
        enemyCore._EnemyAI.SetDying();
        enemyCore.StopCoroutines();

        enemyCore._EnemyRenderer.BringBackColors();

        enemyCore._EnemyMovement.TurnStunPointerOff();

        // Resets the animator speed so the die animation plays at normal speed.
        enemyCore._Animator.speed = 1f;

        enemyCore._Animator.SetTrigger("die");

        enemyCore._Collider2D.enabled = false;

        draculaController.BatDie(this.gameObject);
    }
}
