/*
 * Registers a pool of 25 snacks at Awake. On activation, after the base skill logic and two
 * achievement updates, it drops the snacks one at a time from random spawn points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NachosSkill : Skill
{
    [SerializeField] GameObject nachosPrefab;
    [SerializeField] List<Transform> spawnPoints;

    int nachosToDrop = 25;
    WaitForSeconds nachosSpawnDelay = new WaitForSeconds(0.2f);

    void Awake()
    {
        Pool.instance.RegisterObjectPrefab(nachosPrefab, nachosToDrop);
    }

    public override void ActivateSkill()
    {
        base.ActivateSkill();
        StartCoroutine(DropNachos());      
        AchievementsManager.CheckNachosSlowDownAchievement();
        Achievements.IncrementNachosSlowDownEnemies();
    }

    /// <summary>
    /// The first snack appears at once and the next 24 each wait 0.2 s, so the last one lands about
    /// 4.8 s after activation.
    /// </summary>
    IEnumerator DropNachos()
    {
        int droppedNachos = 0;
        while (droppedNachos < nachosToDrop)
        {
            Transform randomSpawnPoint = ExtensionMethods.GetRandom(spawnPoints);
            GameObject nachos = Pool.instance.DrawObjectInstanceFromPool(nachosPrefab);
            nachos.transform.position = randomSpawnPoint.position;
            droppedNachos += 1;
            yield return nachosSpawnDelay;
        }
    }
}
