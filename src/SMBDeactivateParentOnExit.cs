/*
 * On leaving its state, deactivates the animated object's parent.
 */
using UnityEngine;

public class SMBDeactivateParentOnExit : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Transform parent = animator.transform.parent;

        // A root object has no parent, and then nothing happens.
        if (parent != null)
        {
            parent.gameObject.SetActive(false);
        }
    }
}
