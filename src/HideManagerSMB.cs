/*
 * On leaving this state, tells the scene's NotificationSystem to finish its animations, looking it
 * up once and then reusing the cached reference.
 */
using UnityEngine;

public class HideManagerSMB : StateMachineBehaviour
{
    private NotificationSystem notification;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (notification == null)
        {
            notification = FindObjectOfType<NotificationSystem>();
        }
        notification.FinishAnimations();
    }
}
