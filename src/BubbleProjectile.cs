/*
 * The drummer's bubble. On enable it homes on an active enemy whose AI allows it to be caught in a
 * bubble and that nothing holds yet. It can catch only once its appear animation has finished
 * (IsReady). A caught enemy is marked CaughtInBubble and its animator stops, and the bubble floats
 * up carrying it; when the bubble leaves the map, the enemy dies. A bubble with no enemy flies
 * straight on and is put away when it leaves the map.
 */
using System.Collections.Generic;
using UnityEngine;

public class BubbleProjectile : HomingProjectile
{
    public bool IsReady
    {
        get { return isReady; }
        set { isReady = value; }
    }

    #region Unity callbacks
    protected override void OnEnable()
    {
        isReady = false;
        base.OnEnable();
    }
    #endregion

    #region Methods
    protected override void FindActiveEnemy()
    {
        List<GameObject> enemies = enemiesManager.ActiveEnemies;
        int enemyQuantity = enemies.Count;
        int randomIndex = Random.Range(0, enemyQuantity);

        for (int i = 0; i < enemyQuantity; i++)
        {
            target = enemies[randomIndex];

            if (target != null && target.activeInHierarchy)
            {
                SetTarget();

                if (target != null)
                    return;
            }

            randomIndex++;
            if (randomIndex >= enemyQuantity)
                randomIndex = 0;
        }

        target = null;
    }

    protected override bool IsCorrectObject()
    {
        return enemyCore != null && enemyCore._EnemyAI.canBeCaughtInBubble && !enemyCore._EnemyAI.IsImmobilized();
    }

    protected override void InteractWithCapturedEnemy()
    {
        enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.CaughtInBubble, true);
        enemyCore._Animator.speed = 0f;
    }

    protected override void MovementWithCapturedEnemy()
    {
        Vector3 deltaPosition = Vector3.up * Time.deltaTime * speed;

        transform.position += deltaPosition;
        target.transform.position += deltaPosition;
    }

    protected override void FlyOffTheMap()
    {
        if (enemyHasBeenCaptured && enemyCore != null && enemyCore.IsAlive())
            enemyCore._EnemyController.PlayerKillsEnemy();

        gameObject.SetActive(false);
    }
    #endregion
}
