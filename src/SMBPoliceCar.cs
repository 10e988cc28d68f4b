/*
 * On leaving its state, forwards one of three car events chosen in the Inspector. Getting off goes
 * to the PoliceCarController. A finished attack or getting back in goes to its event controller.
 */
using UnityEngine;

public class SMBPoliceCar : StateMachineBehaviour
{
    public enum ActionType
    {
        OnGetOff,
        FinishedAttack,
        GotIn
    }

    /// <summary>
    /// Cached from the animated object on the first exit.
    /// </summary>
    private PoliceCarController policeCarController;

    [SerializeField] private ActionType actionType;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (policeCarController == null)
        {
            policeCarController = animator.GetComponent<PoliceCarController>();
        }
        switch (actionType)
        {
            case ActionType.OnGetOff:
                policeCarController.OnGetOff();
                break;

            case ActionType.FinishedAttack:
                policeCarController._EventController.OnCarFinishedAttack();
                break;

            case ActionType.GotIn:
                policeCarController._EventController.SetCarBackingUp();
                break;
        }

       
    }
}
