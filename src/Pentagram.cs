/*
 * A skill area that lasts 4 seconds and keeps a list of objects with EnemyCore that are inside its
 * trigger. Every 1.5 seconds it burns each living enemy in that list. Each burn plays a sound,
 * updates achievements and, 0.25 seconds later, places a pooled flame over the enemy and damages
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pentagram : MonoBehaviour {

    [SerializeField] GameObject fireEffectPrefab;

    float exhaustTimer;

    AudioSource audioSource;
    float skillDuration = 4f;
    float damage = 6f;
    float attackExhaust = 1.5f;
    List<GameObject> enemiesInPentagram = new List<GameObject>();

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // The pool is told to expect about 6 fire effects. The field is set when the object is
        // created, so it already holds 6 when Awake runs.
        Pool.instance.RegisterObjectPrefab( fireEffectPrefab, averageFireEffectNumer );
    }

    private void OnEnable()
    {
        // Restarted each time the object is enabled, so every activation lasts skillDuration.
        StartCoroutine(DeactivateSkill());
    }

    int averageFireEffectNumer = 6;

    public void SetSkillLevel(int currentUpgrade)
    {
        // For upgrade u, the modifier is u²/2 − u/2 + 2. That gives 2 for u of 0 or 1, 3 for 2 and
        // 5 for 3. Damage is multiplied rather than assigned, so each call compounds on the last.
        // From the base 6, one call at level 3 gives 30.
        float formulaModifier = currentUpgrade * currentUpgrade * 0.5f - currentUpgrade * 0.5f + 2f;
        damage *= formulaModifier;
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<EnemyCore>())
        {
            enemiesInPentagram.Remove(col.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if ( col.GetComponent<EnemyCore>() ) {
            enemiesInPentagram.Add( col.gameObject );
        }
    }

    IEnumerator DeactivateSkill()
    {
        yield return new WaitForSeconds(skillDuration);
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
        exhaustTimer += Time.deltaTime;
        if (exhaustTimer >= attackExhaust){
            AttackEnemiesInRange();
            // Subtracting instead of resetting carries any overshoot into the next interval.
            exhaustTimer -= attackExhaust;
        }
	}

    void AttackEnemiesInRange()
    {
        for(int i = 0; i < enemiesInPentagram.Count; i++)
        {
            if (CanBeBurned( enemiesInPentagram[i] ) )
            {
                audioSource.Play();
                StartCoroutine(MakeFlame(enemiesInPentagram[i]));
                AchievementsManager.CheckFlameInPentagramAchievement();
                Achievements.IncrementFlameInPentagram();
            }
        }
    }

    bool CanBeBurned( GameObject enemy )
    {
        EnemyCore enemyCore = enemy.GetComponent<EnemyCore>();
        return enemyCore.IsAlive();
    }

    IEnumerator MakeFlame(GameObject enemy)
    {
        // Deactivating the GameObject stops its coroutines, so a flame still in this delay when
        // the skill ends never lands.
        yield return new WaitForSeconds(0.25f);

        GameObject newEffect = Pool.instance.DrawObjectInstanceFromPool( fireEffectPrefab );
        // Sorted one above the enemy's sprite so the flame is drawn in front of it.
        newEffect.GetComponent<SpriteRenderer>().sortingOrder = enemy.GetComponent<SpriteRenderer>().sortingOrder + 1;
        newEffect.GetComponent<PentagramFlame>().BurningObject = enemy.transform;

        enemy.GetComponent<EnemyControllerBase>().ProjectileHitEnemy(damage, 0, 0, 0);
    }
}
