/*
 * Lets the policeman be repelled whenever it is alive. Movement requires the base movement rule
 * plus the police event being in its walking or walking-back state. EventControllerController must
 * be assigned before CanMove runs.
 */
using UnityEngine;

public class EnemyPolicemanAI : LandEnemyAI
{
    public PoliceEventController EventControllerController { get; set; }

    public override bool CanRepel()
    {
        return enemyCore.IsAlive();
    }

    public override bool CanMove()
    {
        return base.CanMove() && (EventControllerController.State
                                  == PoliceEventController.EventState.PolicemanWalking
                                  || EventControllerController.State
                                  == PoliceEventController.EventState.PolicemanWalkingBack);
    }
}
