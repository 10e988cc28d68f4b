/*
 * Spawns clowns from the car. Awake wires the vehicle base's trigger action to the AI's
 * SetClownGettingOff. The animation then calls SpawnClown repeatedly, drawing clowns from the pool
 * until clownsToSpawn is reached, after which the animator is frozen.
 */
using UnityEngine;

public class EnemyClownCarController : EnemyVehicleControllerBase
{
    private EnemyClownCarAI enemyClownAI;
    [SerializeField] private Transform clownSpawnPoint;
    [SerializeField] private GameObject clownPrefab;
    [SerializeField] private int clownsToSpawn;

    private int spawnedClowns;

    protected override void Awake()
    {
        base.Awake();
        Pool.instance.RegisterObjectPrefab(clownPrefab, 0);
        enemyClownAI = GetComponent<EnemyClownCarAI>();
        OnTriggerAction = enemyClownAI.SetClownGettingOff;
        onStopTriggerName = "ClownGetOffTrigger";
    }

    //called from animation
    public void SpawnClown()
    {
        if (enemyCore._EnemyAI.IsImmobilized())
            return;

        var bufClown = Pool.instance.DrawObjectInstanceFromPool(clownPrefab);
        bufClown.transform.position = clownSpawnPoint.position;

        bufClown.GetComponent<EnemyClownController>().SetIncrementOnDie();

        spawnedClowns++;

        // With clownsToSpawn set to 3, canRepeat stays true after the first and second clown and
        // turns false on the third, when the counter resets for the next cycle.
        enemyCore._Animator.SetBool("canRepeat", spawnedClowns < clownsToSpawn);
        //pause animation once all clowns have spawned
        if (spawnedClowns >= clownsToSpawn)
        {
            spawnedClowns = 0;

            if (!enemyClownAI.IsFadingOrDying())
            {
                enemyCore._Animator.speed = 0;
            }
        }
    }
}
