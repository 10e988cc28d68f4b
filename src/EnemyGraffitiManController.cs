/*
 * Runs the painting side of the graffiti man. StartPainting starts the animation and a loop that
 * adds paintingAmount to the shared GraffitiController every 1.5 seconds. FinishPainting ends
 * painting; the AI calls it after its timer, the GraffitiController calls it when its index
 * increments, and hits call it on stun, recoil or thunder. Hits are ignored while the man is
 * hidden.
 */
using System.Collections;
using UnityEngine;

public class EnemyGraffitiManController : LandEnemyController
{
    private EnemyGraffitiManAI enemyGraffitiManAI;
    private GraffitiController graffitiController;
    private bool isPainting;
    private float paintingAmount;
    private Coroutine paintingCoroutine;

    protected override void Awake()
    {
        base.Awake();
        enemyGraffitiManAI = GetComponent<EnemyGraffitiManAI>();
        graffitiController = FindObjectOfType<GraffitiController>();
    }

    void OnEnable()
    {
        // Paint rate for this spawn, between 0.207 and 0.253 per tick.
        this.paintingAmount = 0.23f * Random.Range(0.9f, 1.1f);
        isPainting = false;
    }

    public void StartPainting()
    {
        enemyCore._Animator.SetBool("painting", true);
        graffitiController.OnIndexIncremented += FinishPainting;
        isPainting = true;
        paintingCoroutine = StartCoroutine(Painting());
    }

    /// <summary>
    /// The int parameter matches the OnIndexIncremented handler signature. Its value is not used,
    /// and the default lets callers pass nothing.
    /// </summary>
    public void FinishPainting(int finishedIndex = -1)
    {
        enemyCore._Animator.SetBool("painting", false);
        this.isPainting = false;
        StopPaintingCoroutine();

        if (graffitiController.OnIndexIncremented != null)
            graffitiController.OnIndexIncremented -= FinishPainting;
    }

    private void StopPaintingCoroutine()
    {
        if (paintingCoroutine != null)
        {
            StopCoroutine(paintingCoroutine);
            paintingCoroutine = null;
        }
    }

    IEnumerator Painting()
    {
        var paintingDelay = new WaitForSeconds(1.5f);
        // The condition is checked only after each 1.5 s wait, so a man immobilized during the
        // wait still adds one more amount before the loop exits.
        while (isPainting && !enemyCore._EnemyAI.IsImmobilized())
        {
            yield return paintingDelay;
            graffitiController.UpdateAmount(paintingAmount);
        }
    }

    public override void PlayerKillsEnemy()
    {
        base.PlayerKillsEnemy();
        StopPaintingCoroutine();
        graffitiController.OnIndexIncremented -= FinishPainting;
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0, float recoilPower = 0, float slowdownPercentageRatio = 0f)
    {
        if (!enemyCore.IsAlive() || enemyGraffitiManAI.IsHidden)
            return;

        base.ProjectileHitEnemy(projectileDamage, timeStop, recoilPower, slowdownPercentageRatio);

        // Only a stun or knockback interrupts painting; pure damage leaves it running.
        if (timeStop > 0 || recoilPower > 0)
        {
            FinishPainting(0);
        }
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
        if (!enemyCore.IsAlive() || enemyGraffitiManAI.IsHidden)
            return;

        base.StruckWithThunder(damage, stunTime);
        FinishPainting(0);
    }
}
