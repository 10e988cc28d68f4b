/*
 * When this state ends, sets ManagerArrived on the cloud's animator, the flag that the hiding path
 * of ManagerCloudSMB clears; the NotificationSystem is found once and then cached.
 */
using UnityEngine;

public class ManagerShowSMB : StateMachineBehaviour{
    NotificationSystem Notification;
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(Notification == null)
        {
            Notification = FindObjectOfType<NotificationSystem>();
        }
        Notification.CloudObject.GetComponent<Animator>().SetBool("ManagerArrived", true);
        base.OnStateExit(animator, stateInfo, layerIndex);
    }
}
