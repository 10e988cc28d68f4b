/*
 * On leaving its state, either starts the policeman's boost and sets the event controller to
 * throwing after he ate, or reports a finished attack.
 */
using UnityEngine;

public class SMBPoliceman : StateMachineBehaviour
{
    public enum ActionType
    {
        Ate,
        FinishedAttack
    }

    private EnemyPolicemanController policemanController;

    [SerializeField] private ActionType actionType;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (policemanController == null)
        {
            policemanController = animator.GetComponent<EnemyPolicemanController>();
        }

        switch (actionType)
        {
            case ActionType.Ate:
                // Boost runs as a coroutine on the controller, so it keeps going across frames
                // after this call returns.
                policemanController.StartCoroutine(policemanController.Boost());
                policemanController.EventController.SetPolicemanThrowing();
                break;

            case ActionType.FinishedAttack:
                policemanController.OnFinishedAttack();
                break;
        }
    }
}
