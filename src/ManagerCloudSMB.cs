/*
 * Drives the manager and cloud animators when this state ends. With show set, it marks the cloud
 * as arrived and starts the manager's cloud-appear state; otherwise it signals the cloud gone and
 * clears ManagerArrived.
 */
using UnityEngine;

public class ManagerCloudSMB : StateMachineBehaviour
{
    private NotificationSystem notification;
    [SerializeField] private bool show;

    /// <summary>
    /// This setter is the only place notification is assigned, so it must be called before the
    /// state exits.
    /// </summary>
    public NotificationSystem Notification
    {
        set { this.notification = value; }
    }


    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (show)
        {
            notification.CloudArrived = true;
            notification.ManagerObject.GetComponent<Animator>().SetBool("CloudAppear", true);
        }
        else
        {
            notification.ManagerObject.GetComponent<Animator>().SetBool("CloudGone", true);
            notification.CloudObject.GetComponent<Animator>().SetBool("ManagerArrived", false);
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
