/*
 * Each frame eases the bar's X scale toward the enemy's health ratio times the GUI's saved full
 * width, keeping Y at the value cached in Awake and Z at one.
 */
using UnityEngine;

public class HealthBarSmoothAnimation : MonoBehaviour
{
	protected EnemyCore enemyCore;
	protected EnemyHealthGUI enemyHealthGUI;

	protected float timer;
	protected const float STOP_LERPING_THRESHOLD = 0.01f;
	protected const float HIDE_THRESHOLD = 0.01f;
	protected float cachedScaleY;
	protected const float lerpSpeed = 7f;

	protected virtual void Awake()
	{
		enemyCore = GetComponentInParent<EnemyCore>();
		enemyHealthGUI = GetComponent<EnemyHealthGUI>();

		cachedScaleY = transform.localScale.y;

		timer = 1f;
	}

	private void Update()
	{
		HandleBar();
	}

	protected virtual void HandleBar()
	{
		float scaleXValueToMove = enemyCore._EnemyHealth.HealthRatio*enemyHealthGUI.SaveScaleX;
		// Moves deltaTime*7 of the remaining gap each frame; e.g. ratio 0.5 of width 2 targets 1,
		// and it stops once within 0.01.
		if (Mathf.Abs(scaleXValueToMove - transform.localScale.x) > STOP_LERPING_THRESHOLD)
		{
			float lerpValue = Mathf.LerpUnclamped(transform.localScale.x, scaleXValueToMove, Time.deltaTime * lerpSpeed);
			transform.localScale = new Vector3(lerpValue, cachedScaleY, 1f);			
		}
		// Snaps tiny widths to exactly zero so the bar disappears.
		if (transform.localScale.x < HIDE_THRESHOLD)
		{
			transform.localScale = new Vector3(0f, cachedScaleY, 1f);
		}
	}
}
