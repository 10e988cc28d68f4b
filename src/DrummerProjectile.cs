/*
 * Projectile that grows and weakens as it flies: each second its scale gains 0.5 in x and y and
 * its damage drops by 1, clamped at 0. Any enemy-tagged collider it touches takes the current
 * damage, is pushed back and counts toward the StunWithDrummer goal.
 */
using UnityEngine;
using Contracts;

public class DrummerProjectile : Projectile
{
    private Vector3 scaleMultiplier = new Vector3(0.5f, 0.5f, 0f);
    private float damageLossPerSecond = 1f;

    private Vector3 startingScale;


    protected override void Start()
    {
        base.Start();
        startingScale = transform.localScale;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (startingScale != Vector3.zero)
            transform.localScale = startingScale;
    }

    protected override void Update()
    {
        base.Update();
        transform.localScale += scaleMultiplier * Time.deltaTime;
        if (damage > 0f) damage -= damageLossPerSecond * Time.deltaTime;
        else damage = 0f;
    }

    protected override void OnTriggerEnter2D(Collider2D enemy)
    {
        if (enemy.CompareTag("enemy"))
            HitEnemy(enemy.GetComponent<EnemyControllerBase>(), false);
    }

    protected override void HitEnemy(EnemyControllerBase enemy, bool isCritical)
    {
        enemy.ProjectileHitEnemy(damage, 0f, 0f, 0f);

        enemy.GetComponent<EnemyMovementBase>().RecoilAfterDrummerShot();
        ContractsManager.instance.IncrementGoal(GoalType.StunWithDrummer, true);
    }
}
