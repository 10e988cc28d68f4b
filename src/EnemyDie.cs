/*
 * Animator state behaviour placed on the death state. When the animator leaves that state, it
 * switches the enemy to fading and counts and checks the general and Technofan kill achievements.
 * Unless it is turned off, it also has the game manager count the kill and check for a win.
 */
using UnityEngine;

/// <summary>
/// This class is a StateMachineBehaviour - you can set it on the single state of the animator and unity will automatically call its 'overriten' methods
/// every time enemy will reach 'run' state/start that state/exit that state etc.
/// </summary>
public class EnemyDie : StateMachineBehaviour
{
	/// <summary>
	/// Turn this off for deaths that should not count toward the level's kill total or trigger the
	/// win check.
	/// </summary>
	public bool incrementGameManagerEnemiesKilled = true;

	// OnStateExit is called when the animator leaves this state
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.GetComponent<EnemyCore>().SetToFading();
        Achievements.IncreaseKilledEnemiesCount();
        AchievementsManager.CheckKilledEnemiesAchievement();

        CheckTechnofanAchievement(animator);

        if (incrementGameManagerEnemiesKilled)
		{
			GameSetting.referenceGameManager.IncrementEnemiesKilled();
			GameSetting.referenceGameManager.CheckWin();
		}
	}

    private static void CheckTechnofanAchievement(Animator animator)
    {
        // Only enemies carrying TechnoFanAttack count toward the Technofan achievements.
        TechnoFanAttack techno = animator.GetComponent<TechnoFanAttack>();

        if (techno != null)
        {
            Achievements.IncrementKilledTechnofan();
            AchievementsManager.CheckKillTechnofanAchievement();

            // Fewer than ten waves fired by this Technofan earns the early-kill achievement.
            bool killTechnofanBeforeTenProjectiles = techno.TechnofanWavesCount < TechnoFanProjectile.maxProjectilesAchievementValue;

            if (killTechnofanBeforeTenProjectiles)
            {
                Achievements.IncrementKillTechnofanBeforeTenProjectile();
                AchievementsManager.CheckKillTechnofanBeforeTenProjectile();
            }

            // Compares the wave index with 6: index 5 qualifies, index 6 does not.
            bool killTechnofanBeforeSixthWave = GameObject.FindObjectOfType<EnemiesManager>().CurrentWaveIndex < 6;

            if (killTechnofanBeforeSixthWave)
            {
                Achievements.IncrementKillTechnofanBeforeSixthWave();
                AchievementsManager.CheckKillTechnofanBeforeSixthWaveAchievement();
            }
        }
    }
}
