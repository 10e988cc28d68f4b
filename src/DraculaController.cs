using System.Collections.Generic;

using UnityEngine;

using Contracts;

public class DraculaController : EnemyControllerBase
{
    [SerializeField] private GameObject batPrefab;
    public int maxBatNumber;

    /// <summary>
    /// Gets or sets the bat number.
    /// </summary>
    /// <value>The bat number.</value>
    public int BatNumber { get; private set; }

    private GameObject draculaCloud;
    private List<GameObject> bats;

    private int comeBackCounter;

    private DraculaAI draculaAI;

    protected override void Awake()
    {
        base.Awake();

        BatNumber = maxBatNumber;

        // Create list of bats after start of game
        bats = Pool.instance.RegisterObjectPrefab(batPrefab, BatNumber);

        draculaAI = GetComponent<DraculaAI>();
        draculaCloud = FindObjectOfType<GameUIController>().DraculaSmog;
        draculaCloud.SetActive(true);
    }

    private void OnEnable()
    {
        comeBackCounter = 0;
        draculaAI.isTransforming = true;
    }

    /// <summary>
    /// Method called by animation event and spawns the bats
    /// </summary>
    public void SpawningBatAfterDraculaTransform()
    {
        if (enemyCore._EnemyAI.IsFadingOrDying())
            return;

        enemyCore._Animator.SetTrigger("transform");

        for (int i = 0; i < bats.Count; i++)
        {
            bats[i].transform.position = transform.position;
            bats[i].SetActive(true);
        }
    }

    /// <summary>
    /// Bat dies.
    /// </summary>
    /// <param name="bat">Bat.</param>
    public void BatDie(GameObject bat)
    {
        bats.Remove(bat);
        BatNumber--;

        if (BatNumber == 0)
        {
            DraculaBack();
            enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.Dying, true);
            draculaCloud.GetComponent<ObjectFader>().Run(0.5f, .01f, ObjectFader.ActionAfterFadeOut.Deactivate);

            PlayerKillsEnemy();
        }
        else if (IsLastOne())
            DraculaBack();
    }

    /// <summary>
    /// Bat flying back to target position.
    /// </summary>
    /// <param name="bat">Bat.</param>
    public void BatComeBack(GameObject bat)
    {
        bat.SetActive(false);
        comeBackCounter++;
        if (IsLastOne())
            DraculaBack();
    }

    /// <summary>
    /// Checks whether every remaining bat has come back.
    /// </summary>
    /// <returns><c>true</c>, if last one was the one, <c>false</c> otherwise.</returns>
    private bool IsLastOne()
    {
        return comeBackCounter == BatNumber;
    }

    /// <summary>
    /// Dracula goes back.
    /// </summary>
    public void DraculaBack()
    {
        gameObject.transform.position = new Vector3(8, -2, 0);
        enemyCore._Collider2D.enabled = true;
        gameObject.SetActive(true);
        enemyCore._EnemyHealth.currentHealthPoints = (float)BatNumber / maxBatNumber;
    }

    #region EnemyControllerBase implement

    public override void PlayerKillsEnemy()
    {
        Achievements.IncrementKilledDracula();
        AchievementsManager.CheckKillDraculaAchievement();
        SavedGameProgress.instance.rateGamePanelWasShown = false;
        PlayerProgress.SaveGameProgress();

        gameObject.transform.position = new Vector3(0, -2, 0);
        enemyCore._Animator.SetTrigger("die");

        draculaCloud.GetOrAddComponent<ObjectFader>().Run(0.02f, .01f, ObjectFader.ActionAfterFadeOut.Deactivate);

        ContractsManager.instance.IncrementGoal(GoalType.KillFourthBoss, false);
    }

    public override void ProjectileHitEnemy(float projectileDamage, float timeStop = 0f, float recoilPower = 0f, float slowdownPercentageRatio = 0f)
    {
    }

    public override void StruckWithThunder(float damage, float stunTime)
    {
    }

    #endregion
}
