/*
 * On leaving its state, tells the object's EnemyBunnyMovement to keep walking or to stop, as
 * chosen by a field set in the Inspector.
 */
using UnityEngine;

public class SMBBunnyWalking : StateMachineBehaviour
{
    private enum OnExitAction
    {
        ContinueWalking,
        StopWalking
    }

    [SerializeField] private OnExitAction onExitAction;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Only ContinueWalking resumes walking; any other value stops it.
        if (onExitAction.Equals(OnExitAction.ContinueWalking))
        {
            animator.gameObject.GetComponent<EnemyBunnyMovement>().ContinueWalking();
        }
        else
        {
            animator.gameObject.GetComponent<EnemyBunnyMovement>().StopWalking();
        }
    }
}
