/*
 * On leaving its state, marks Dracula as no longer transforming and then checks for a win.
 */
using UnityEngine;

public class SMBDraculaTransformAppeardEnd : StateMachineBehaviour
{
     public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
     {
         animator.gameObject.GetComponent<DraculaAI>().isTransforming = false;
         GameSetting.referenceGameManager.CheckWin();
     }
}
