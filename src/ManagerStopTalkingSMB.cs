/*
 * When the manager finishes talking, sets the cloud animator's TextReaded flag and starts a
 * fade-out, with argument 0.12f, on the cloud's first child, so that child must be the talk box.
 */
using UnityEngine;

public class ManagerStopTalkingSMB : StateMachineBehaviour
{
    private NotificationSystem notification;
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (notification == null)
        {
            notification = FindObjectOfType<NotificationSystem>();
        }
        notification.CloudObject.GetComponent<Animator>().SetBool("TextReaded", true);
        var talkbox = notification.CloudObject.transform.GetChild(0).gameObject;
        talkbox.GetOrAddComponent<CanvasFader>().SetFadingOut(0.12f);
    }
}
