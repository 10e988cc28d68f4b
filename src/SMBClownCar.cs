/*
 * On leaving its state, either spawns a clown from the car or, for the destroyed-car variant,
 * fades the car out, records achievements and counts the kill.
 */
using UnityEngine;

public class SMBClownCar : StateMachineBehaviour
{
    private enum Type
    {
        ClownGotOff,
        CarDestroyed
    }

    [SerializeField] private Type type;

    
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (type == Type.CarDestroyed)
        {
            animator.gameObject.GetComponent<EnemyCore>().SetToFading();

            //Achievements
            UpdateAchievements(animator);

            // The kill is counted first, so it is already recorded when CheckWin runs.
            GameSetting.referenceGameManager.IncrementEnemiesKilled();
            GameSetting.referenceGameManager.CheckWin();
        }
        else
        {
            animator.gameObject.GetComponent<EnemyClownCarController>().SpawnClown();
        }
    }
    private void UpdateAchievements(Animator animator)
    {
        // The achievement counts only when the car is destroyed before its clowns started getting
        // off.
        if (!animator.gameObject.GetComponent<EnemyClownCarAI>().clownsAreGettingOff)
        {
            Achievements.IncrementDestroyClownCarsBeforeDeployment();
            AchievementsManager.CheckDestroyClownCarsBeforeDeployment();
        }
    }
}
