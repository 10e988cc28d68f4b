/*
 * Runs each physics step for every enemy. First it nudges the enemy back when it drifts above or
 * below the scene's vertical bounds, and wraps it to the right bound when it passes the left one.
 * Then it pushes the enemy away from nearby enemies. Both pushes are added to
 * EnemyCore.deltaPosition instead of moving the transform, so EnemyCore applies the summed offset
 * in one place. All enemies share one static list, maintained on enable and disable, which each
 * enemy scans every step.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prevents enemies from going outside of the level bounds. Also cares about their repelling each other.
/// </summary>
public class EnemyConstraintsAndRepelling : MonoBehaviour
{
    /// <summary>
    /// Shared by every enemy: entries join on enable and leave on disable or destroy.
    /// </summary>
    public static List<GameObject> others = new List<GameObject>();

    private EnemyCore enemyCore;
    private SceneConstraints sceneConstraints;

    protected const float repellingDistanceSquared = 0.5f;
    protected const float repellingForce = 2.5f;
    protected const float repellingRandomForce = 0.9f;
    protected const float repellingYDistance = 0.1f;

    /// <summary>
    /// The sorting layer is refreshed only on every fifth repelling step.
    /// </summary>
    private const uint skipFrames = 5;

    private int frames = 0;

    #region Unity methods
    private void Awake()
    {
        sceneConstraints = FindObjectOfType<SceneConstraints>();
        enemyCore = GetComponent<EnemyCore>();
    }

    private void FixedUpdate()
    {
        ConstraintMovement();
        RepelEnemies();
    }

    private void OnEnable()
    {
        others.Add(this.gameObject);
    }

    private void OnDisable()
    {
        others.Remove(this.gameObject);
    }

    private void OnDestroy()
    {
        others.Remove(this.gameObject);
    }
    #endregion

    #region Private methods
    private void ConstraintMovement()
    {
        // Bubbled enemies get no bound correction and no left-edge wrap.
        if (enemyCore._EnemyAI.GetAIFlag(EnemyAIBase.Modifiers.CaughtInBubble))
            return;

        float deltaTime = Time.deltaTime;

        float distance = transform.position.y - sceneConstraints.upperConstraint.position.y;
        //Prevent going higher than upper screen bound
        if (distance > 0)
        {
            // The push grows with the overshoot; for example, 0.2 above the bound with deltaTime
            // 0.02 gives 0.2 * 0.02 * 2.5 * 2 = 0.02 downward this step.
            enemyCore.deltaPosition += new Vector3(0, -distance, 0)
                * (deltaTime * repellingForce) * 2;
        }

        distance = sceneConstraints.lowerConstraint.position.y - transform.position.y;
        //Prevent going lowe than bottom screen bound
        if (distance > 0)
        {
            enemyCore.deltaPosition += new Vector3(0, distance, 0)
                * (deltaTime * repellingForce) * 2;
        }

        if (transform.position.x < sceneConstraints.leftConstraint.position.x)
        {
            // Past the left bound, x jumps straight to the right bound by setting the transform,
            // not through deltaPosition.
            transform.position = new Vector3(sceneConstraints.rightConstraint.position.x, transform.position.y, transform.position.z);
        }
    }

    private void RepelEnemies()
    {
        // Subclasses of EnemyAIBase decide this; the base CanRepel returns false.
        if (!enemyCore._EnemyAI.CanRepel())
            return;

        for (int i = 0; i < others.Count; i++)
        {
            HandleRepelling(others[i]);
        }

        frames++;

        if (frames >= skipFrames)
        {
            enemyCore._EnemyRenderer.UpdateLayer();
            frames = 0;
        }
    }

    private void HandleRepelling(GameObject other)
    {
        // The list also holds this enemy itself, so it must be skipped.
        if (other == gameObject || other == null) return; //Don't repel yourself
        if (!other.activeSelf) return; //Don't repel inactive enemies

        Vector3 difference = transform.position - other.transform.position;

        // Only enemies within the square root of 0.5, about 0.71 units, push each other. The push
        // scales with the difference vector, so it acts along the line between them.
        if (difference.sqrMagnitude > repellingDistanceSquared) return;

        // This calculation has to be done after the sqrMagnitude check
        float repellingValue = repellingForce * Time.deltaTime;

		enemyCore.deltaPosition += difference * repellingValue;

		// When two enemies sit almost on the same row, the difference has little vertical part, so
		// a random vertical push is added to separate them.
		if (Mathf.Abs(difference.y) < repellingYDistance)
        {
            enemyCore.deltaPosition += repellingValue *
				new Vector3(0, ExtensionMethods.GetRandomOffset(-repellingRandomForce, repellingRandomForce));
		}
    }
    #endregion
}
