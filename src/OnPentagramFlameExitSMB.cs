using UnityEngine;

public class OnPentagramFlameExitSMB : StateMachineBehaviour {
    private PentagramFlame pentagramFlame;

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (pentagramFlame == null)
        {
            pentagramFlame = animator.GetComponent<PentagramFlame>();
        }
        pentagramFlame.FinishBurning();
    }
}
