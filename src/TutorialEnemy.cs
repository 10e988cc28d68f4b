/*
 * Subscribes on enable (once) to the global enemy-disabled event; the first enemy disabled stops
 * the shooting tutorial, hides this object and unsubscribes, as its destruction does.
 */
using UnityEngine;

public class TutorialEnemy : MonoBehaviour
{
	
	private void OnEnable()
	{
		EnemyCore.Action_OnDisabled -= ContinueTutorial;
		EnemyCore.Action_OnDisabled += ContinueTutorial;
	}

	private void OnDestroy()
	{
		EnemyCore.Action_OnDisabled -= ContinueTutorial;
	}

	private void ContinueTutorial(EnemyCore enemy)
	{
		FindObjectOfType<TutorialManager>().StopShootingTutorial();
		// Unity's bool check skips the hide if this object was destroyed.
		if (this)
		{
			gameObject.SetActive(false);		
		}
		EnemyCore.Action_OnDisabled -= ContinueTutorial;
	}

}
