/*
 * Runs the magician boss's skill loop. Entering the trigger named MagicianStopTrigger starts
 * Attack, which idles, draws a card to pick one of four skills and, after a short random wait,
 * fires that skill's animator trigger. The skill methods then call AfterSkillCooldown, which walks
 * on if the magician is outside the trigger, or waits a second and attacks again. State is shared
 * with EnemyMagicianAI through magicianState. A kill also saves progress and counts a contract
 * goal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMagicianController : LandEnemyController
{
    private EnemyMagicianAI         enemyMagicianAI;
    private MagicianCards           magicianCards;
    private EnemyMagicianAttacks    attacks;

    /// <summary>
    /// True between entering and leaving the stop trigger. Teleport also clears it, so after a
    /// teleport AfterSkillCooldown sends the magician walking.
    /// </summary>
    private bool isInTrigger;
    /// <summary>
    /// Maps the card index from ShowAndGetCard to an animator trigger name. An index outside 0 to 3
    /// makes the lookup throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, string> skillsDictionary;

    protected override void Awake()
    {
        base.Awake();
        magicianCards   = GetComponentInChildren<MagicianCards>();
        enemyMagicianAI = GetComponent<EnemyMagicianAI>();
        attacks         = GetComponent<EnemyMagicianAttacks>();

        CreateSkillDictionary();
    }

    private void OnEnable()
    {
        isInTrigger = false;
    }

    private void CreateSkillDictionary()
    {
        skillsDictionary = new Dictionary<int, string>
        {
            { 0, "teleport" },
            { 1, "bunny" },
            { 2, "dove" },
            { 3, "castSpell" }
        };
    }

    public IEnumerator AfterSkillCooldown()
    {
        // Outside the trigger, any pending idle trigger is cleared before switching to walking.
        // Inside it, the magician idles one second and then starts the next Attack as a separate
        // coroutine.
        if (!isInTrigger)
        {
            enemyCore._Animator.ResetTrigger("idle");
            SetToWalking();
        }
        else
        {
            SetToIdle();
            yield return new WaitForSeconds(1);
            StartCoroutine(Attack());
        }
    }

    private IEnumerator Attack()
    {
        // The random wait of 0.1 to 0.7 s falls between showing the card and using the skill.
        var timeToAttack = Random.Range(0.1f, 0.7f);

        SetToIdle();

        var skillName =
            skillsDictionary[magicianCards.ShowAndGetCard()];

        yield return new WaitForSeconds(timeToAttack);

        SetToUsingSkill(skillName);
    }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.Equals("MagicianStopTrigger"))
        {
            StartCoroutine(Attack());
            isInTrigger = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.name.Equals("MagicianStopTrigger"))
        {
            isInTrigger = false;
        }
    }

    public IEnumerator Teleport()
    {
        isInTrigger = false;

        SetTeleporting(true);

        // The Rect has a negative height, so x runs from 3 to 8.5 and y runs between -0.5 and yMax
        // = -4.5.
        var bounds = 
            new Rect(3f, -0.5f, 5.5f, -4f);

        transform.position =
            new Vector2(Random.Range(bounds.x, bounds.xMax),
                        Random.Range(bounds.y, bounds.yMax));

        // The magician stays hidden for 1 to 4 s, with renderers, animator and collider all off.
        yield return new WaitForSeconds(Random.Range(1f, 4f));

        SetTeleporting(false);

        StartCoroutine(AfterSkillCooldown());
    }


    private void SetTeleporting(bool teleporting)
    {
        enemyCore._EnemyRenderer.SetRenderersEnabled(!teleporting);
        enemyCore._Animator.speed           = teleporting ? 0 : 1;
        // Turning the collider off means the magician cannot be hit while hidden.
        enemyCore._Collider2D.enabled = !teleporting;
    }

    public void SpellAttack()
    {
        attacks.CastSpell();
        StartCoroutine(AfterSkillCooldown());
    }

    public void DoveAttack()
    {
        var spawningNumber =
            GetSpawningNumber();
            
        attacks.SpawnDove(spawningNumber);

        StartCoroutine(AfterSkillCooldown());
    }
    
    public void BunnyAttack()
    {
        var spawningNumber =
            GetSpawningNumber();

        attacks.SpawnBunny(spawningNumber);

        StartCoroutine(AfterSkillCooldown());
    }

    private float GetSpawningNumber()
    {
        // The count grows as health falls. At full health (ratio 1), 0.5 clamps up to 1. At ratio
        // 0.25 it is 2, and at ratio 0.1 it is 5, clamped to 4. At ratio 0.3 it is about 1.67,
        // which the spawn loops round up to 2.
        var spawningNumber =
            0.5f / enemyCore._EnemyHealth.HealthRatio;

        return Mathf.Clamp(spawningNumber, 1, 4);
    }

    private void SetToIdle()
    {
        enemyMagicianAI.magicianState = EnemyMagicianAI.MagicianState.Idle;
        enemyCore._Animator.SetTrigger("idle");
    }

    private void SetToWalking()
    {
        enemyMagicianAI.magicianState = EnemyMagicianAI.MagicianState.WalkingUp;
        enemyCore._Animator.SetTrigger("walk");
    }

    private void SetToUsingSkill(string skillName)
    {
        enemyCore._Animator.SetTrigger(skillName);
        enemyMagicianAI.magicianState = EnemyMagicianAI.MagicianState.UsingSkill;
    }


    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, 
        float recoilPower = 0, float slowdownPercentageRatio = 0)
    {
        if (!enemyCore.IsAlive()) { return; }

        enemyCore.EnemyWasHit(projectileDamage);

        if (enemyCore._EnemyHealth.ShouldEnemyDie())
        {
            PlayerKillsEnemy();
        }
        else
        {
            // Recoil is applied before slowdown here, the reverse of the juggler's order.
            HandleRecoil(recoilPower);
            HandleSlowdown(slowdownPercentageRatio);
            HandleTimeStop(timeStop);
        }
    }

    /// <summary>
    /// A stun only tints the renderers for the stun time; it does not change magicianState.
    /// </summary>
    protected override IEnumerator StunCoroutine(float enemyStunTime)
    {
        enemyCore._EnemyRenderer.SetRenderersColor(enemyCore._EnemyRenderer.colorGetHit);
        yield return new WaitForSeconds(enemyStunTime);
        enemyCore._EnemyRenderer.SetRenderersColor(enemyCore._EnemyRenderer.colorNormal);
    }

    public override void PlayerKillsEnemy()
    {
        // After the base kill handling, clears the rate-panel flag, saves progress and counts the
        // KillSecondBoss contract goal.
        base.PlayerKillsEnemy();
        SavedGameProgress.instance.rateGamePanelWasShown = false;
        PlayerProgress.SaveGameProgress();
        Contracts.ContractsManager.instance.IncrementGoal(Contracts.GoalType.KillSecondBoss);
    }
}
