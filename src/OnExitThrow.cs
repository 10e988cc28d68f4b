/*
 * When the throw animator state exits, tells the object's EnemyRangedAttack to continue after
 * throwing.
 */
using UnityEngine;

public class OnExitThrow : StateMachineBehaviour
{	
	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.gameObject.GetComponent<EnemyRangedAttack>().GoOnAfterThrowing();
	}
	
}
