/*
 * Each entry into this state adds one to the killed-enemies achievement count.
 */
using UnityEngine;

public class SMBStartDie : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Achievements.IncreaseKilledEnemiesCount();
    }
}
