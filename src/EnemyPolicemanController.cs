/*
 * Ties the policeman boss to its police event. It exposes animator triggers and runs a two-second
 * boost that speeds up animation and movement and enlarges the policeman. After each attack it
 * throws a projectile and randomly tells the event to walk back or throw again. While boosted,
 * thunder is ignored and projectile hits deal damage only. A kill saves progress, counts a
 * contract goal and marks the event dead.
 */
using System.Collections;
using UnityEngine;

public class EnemyPolicemanController : LandEnemyController
{
    private Animator                animator;
    private EnemyPolicemanMovement  enemyPolicemanMovement;
    private EnemyDonutAttack        rangedAttack;
    public PoliceEventController EventController { get; set; }

    private Vector3 originalScale;

    protected override void Awake()
    {
        base.Awake();

        // Captured once, so OnEnable and the end of Boost restore the same scale.
        originalScale = transform.localScale;
        animator                         = GetComponent<Animator>();
        enemyPolicemanMovement           = GetComponent<EnemyPolicemanMovement>();
        rangedAttack              = GetComponent<EnemyDonutAttack>();
    }

    private void OnEnable()
    {
        StopCoroutine(Boost());
        transform.localScale = originalScale;
    }

    public void SetAnimatorTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }

    public IEnumerator Boost()
    {
        animator.speed                  *= 1.5f;
        enemyPolicemanMovement.Speed *= 1.3f;
        transform.localScale            *= 1.1f;

        // The thunder and projectile overrides below check IsBoosted on the event.
        EventController.IsBoosted = true;
        yield return new WaitForSeconds(2);

        // Animator speed and move speed are divided back by the same factors, while the scale is
        // reset to the stored original.
        animator.speed = animator.speed / 1.5f;
        enemyPolicemanMovement.Speed = enemyPolicemanMovement.Speed / 1.3f;
        transform.localScale = originalScale;

        EventController.IsBoosted = false;
    }

    public void OnFinishedAttack()
    {
        rangedAttack.Throw();

        // Random.Range with int bounds excludes 2, so each branch has a 50% chance.
        var decider = Random.Range(0, 2);
        if (decider == 0)
        {
            EventController.SetPolicemanWalkingBack();
        }
        else
        {
            EventController.SetPolicemanThrowing();
        }
    }

    public override void PlayerKillsEnemy()
    {
        if (!enemyCore.IsAlive())
        {
            return;
        }

        base.PlayerKillsEnemy();
        SavedGameProgress.instance.rateGamePanelWasShown = false;
        PlayerProgress.SaveGameProgress();
        Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.KillThirdBoss);

        EventController.SetDead();
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        if (EventController.IsBoosted)
        {
            return;
        }

        base.StruckWithThunder(damage, stunTime);

        // Thunder turns the policeman back only while it is walking forward; other states keep
        // their course.
        if (!enemyCore.IsAlive() || EventController.State != PoliceEventController.EventState.PolicemanWalking)
        {
            return;
        }

        EventController.SetPolicemanWalkingBack();
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, 
        float recoilPower = 0, float slowdownPercentageRatio = 0)
    {
        if (EventController.IsBoosted)
        {
            // A boosted hit passes only the damage, leaving time stop, recoil and slowdown at
            // their default of 0.
            base.ProjectileHitEnemy(projectileDamage);
        }
        else
        {
            base.ProjectileHitEnemy(projectileDamage, timeStop, recoilPower, slowdownPercentageRatio);
        }
    }
}
