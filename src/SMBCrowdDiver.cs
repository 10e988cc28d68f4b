/*
 * Drives the scene's CrowdDive through its flight. Leaving the StartFlying state sets it flying.
 * The ComingBack state disables shooting on entry and sets it walking back on exit.
 */
using UnityEngine;

public class SMBCrowdDiver : StateMachineBehaviour
{
    public enum CrowdDiverAction
    {
        StartFlying,
        ComingBack
    }

    private CrowdDive crowdDiver;

    private CrowdDive CrowdDiver
    {
        // The CrowdDive is found by a scene search on first use and cached for later calls.
        get {return crowdDiver ?? (crowdDiver = FindObjectOfType<CrowdDive>()); }
    }

    [SerializeField] private CrowdDiverAction crowdDiverAction;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Shooting is turned off as soon as the return begins, not when it ends.
        if (crowdDiverAction == CrowdDiverAction.ComingBack)
        {
            CrowdDiver.DisableShooting();
        }
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        switch (crowdDiverAction)
        {
            case CrowdDiverAction.StartFlying:
                CrowdDiver.SetToFlying();
                break;

            case CrowdDiverAction.ComingBack:
                CrowdDiver.SetToWalkingBack();
                break;
        }
    }
}
