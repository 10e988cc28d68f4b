/*
 * Spawns cannon men from a pool. When the stop trigger named CannonIgniteTrigger is reached, the
 * cannon becomes stationary. Each SpawnCannonMan call places one cannon man at the spawn point and
 * counts it. Until cannonMenToSpawn have been fired, it ignites again after 2 seconds and fires
 * 1.5 seconds later. After the last one, it waits 2.3 seconds, hides the health bar and plays the
 * disappear animation.
 */
using System.Collections;

using UnityEngine;

public class EnemyCannonController : EnemyVehicleControllerBase
{
    [SerializeField]
    private SpriteRenderer healthBar;
    [SerializeField]
    private Transform cannonManSpawnPoint;
    [SerializeField]
    private GameObject cannonManPrefab;
    [SerializeField]
    private int cannonMenToSpawn;

    private EnemyCannonAI enemyCannonAI;

    private int spawnedCannonMen;

    protected override void Awake()
    {
        base.Awake();

        // The pool is registered with zero prepared instances, so cannon men are created when they
        // are drawn.
        Pool.instance.RegisterObjectPrefab(cannonManPrefab, 0);

        enemyCannonAI = GetComponent<EnemyCannonAI>();
        OnTriggerAction = enemyCannonAI.SetStationary;
        onStopTriggerName = "CannonIgniteTrigger";
    }

    public void SpawnCannonMan()
    {
        var cannonMan = Pool.instance.DrawObjectInstanceFromPool(cannonManPrefab);
        cannonMan.transform.position = cannonManSpawnPoint.position;

        spawnedCannonMen++;
        // With cannonMenToSpawn at 3, the first two shots fire again and the third makes the
        // cannon disappear. A value of 0 or less makes it disappear after the first shot.
        if (spawnedCannonMen >= cannonMenToSpawn)
        {
            StartCoroutine(WaitAndDisappearTheCannon());
            // The counter is reset so that the next series counts from zero.
            spawnedCannonMen = 0;
        }
        else
        {
            StartCoroutine(WaitAndSetShootingAgain());
        }
    }

    private IEnumerator WaitAndDisappearTheCannon()
    {
        yield return new WaitForSeconds(2.3f);
        healthBar.gameObject.SetActive(false);
        enemyCore._Animator.SetTrigger("disappear");
    }

    private IEnumerator WaitAndSetShootingAgain()
    {
        yield return new WaitForSeconds(2f);
        enemyCore._Animator.SetTrigger("ignite");
        yield return new WaitForSeconds(1.5f);

        enemyCore._Animator.SetTrigger("kaboom");
    }
}
