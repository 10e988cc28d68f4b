/*
 * The Technofan's attack. Every few seconds, unless something holds it, the Technofan stops
 * walking, plays its attack and sends a pooled fan wave from the wave point, which blocks the
 * band's shots. TechnofanWavesCount counts the waves sent since it was enabled; the Technofan
 * achievements read it when it dies.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(TechnoFanAI))]
public class TechnoFanAttack : MonoBehaviour
{
    [SerializeField] private GameObject wavePrefab;
    [SerializeField] private Transform wavePoint;
    [SerializeField] private float timeBetweenWaves = 3f;
    [SerializeField] private float attackTime = 0.5f;

    private EnemyCore enemyCore;
    private TechnoFanAI technoFanAI;

    public int TechnofanWavesCount { get; private set; }

    private void Awake()
    {
        enemyCore = GetComponent<EnemyCore>();
        technoFanAI = GetComponent<TechnoFanAI>();
        Pool.instance.RegisterObjectPrefab(wavePrefab, 1);
    }

    private void OnEnable()
    {
        TechnofanWavesCount = 0;
        StartCoroutine(Attacking());
    }

    private IEnumerator Attacking()
    {
        var delayBetweenWaves = new WaitForSeconds(timeBetweenWaves);

        while (true)
        {
            yield return delayBetweenWaves;

            if (enemyCore._EnemyAI.IsImmobilized())
                continue;

            technoFanAI.isAttacking = true;
            enemyCore._Animator.SetBool("attack", true);

            yield return new WaitForSeconds(attackTime);

            SendWave();
            enemyCore._Animator.SetBool("attack", false);
            technoFanAI.isAttacking = false;
        }
    }

    private void SendWave()
    {
        GameObject wave = Pool.instance.DrawObjectInstanceFromPool(wavePrefab);
        wave.transform.position = wavePoint.position;
        TechnofanWavesCount++;
    }
}
