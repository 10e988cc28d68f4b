/*
 * When the animator leaves a state, runs the cannon step chosen for that state in the inspector:
 * either spawning the cannon man, or counting the kill and fading the enemy out.
 */
using System;
using UnityEngine;

public class SMBCannon: StateMachineBehaviour
{
    public CannonAction action;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        switch (action)
        {
            case CannonAction.Kaboomed:
                animator.GetComponent<EnemyCannonController>().SpawnCannonMan();
                break;
            case CannonAction.Disappear:
                // The kill is counted before CheckWin so that the win check includes this enemy.
                GameSetting.referenceGameManager.IncrementEnemiesKilled();
                GameSetting.referenceGameManager.CheckWin();
                animator.gameObject.GetComponent<EnemyCore>().SetToFading();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }


    public enum CannonAction
    {
        Kaboomed,
        Disappear
    }
}
