/*
 * On leaving its state, clears Dracula's transforming flag and deactivates the object.
 */
using UnityEngine;

public class SMDraculaEndTransform : StateMachineBehaviour 
{
     public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
         DraculaAI daculaAI = animator.gameObject.GetComponent<DraculaAI>();
        // Objects without a DraculaAI are left untouched.
        if (daculaAI)
        {
            daculaAI.isTransforming = false;
            animator.gameObject.SetActive(false);
        }        
    }
}
