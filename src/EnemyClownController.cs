/*
 * Sets the EnemyDie animator behaviour's kill-count flag to true on each enable, and
 * SetIncrementOnDie sets it to false.
 */
using UnityEngine;

public class EnemyClownController : LandEnemyController
{
    void OnEnable()
    {
        enemyCore._Animator.GetBehaviour<EnemyDie>().incrementGameManagerEnemiesKilled = true;
    }

    public void SetIncrementOnDie()
    {
        enemyCore._Animator.GetBehaviour<EnemyDie>().incrementGameManagerEnemiesKilled = false;
    }
}
