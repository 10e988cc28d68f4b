/*
 * Base class for projectiles that home on an enemy. OnEnable resets the capture flag, caches
 * EnemiesManager and lets the subclass pick a target. Each frame the projectile flies along its up
 * axis if it has no live target, steers toward a live target, and after capture hands movement to
 * MovementWithCapturedEnemy. Leaving the Background collider calls FlyOffTheMap.
 */
using UnityEngine;

public abstract class HomingProjectile : MonoBehaviour
{
    protected GameObject target;
    protected EnemyCore enemyCore;
    /// <summary>
    /// Speed is in world units per second. At a deltaTime of 0.02, one step moves 0.06 units.
    /// </summary>
    protected float speed = 3.0f;
    protected bool isReady = true;
    protected EnemiesManager enemiesManager;
    protected bool enemyHasBeenCaptured;

    protected abstract void FlyOffTheMap();
    protected abstract void InteractWithCapturedEnemy();
    protected abstract bool IsCorrectObject();
    protected abstract void FindActiveEnemy();

    protected virtual void OnEnable()
    {
        enemyHasBeenCaptured = false;
        enemiesManager = FindObjectOfType<EnemiesManager>();
        FindActiveEnemy();
    }

    /// <summary>
    /// Target must already be assigned. If the subclass rejects the object, both references are
    /// dropped and the projectile flies straight.
    /// </summary>
    protected void SetTarget()
    {
        enemyCore = target.GetComponent<EnemyCore>();

        if (!IsCorrectObject())
        {
            target = null;
            enemyCore = null;
        }
    }

    protected virtual void Update()
    {
        if (target == null || enemyCore == null)
        {
            MoveForward();
        }
        else
        {
            HandleCaughtEnemy();
        }
    }

    private void HandleCaughtEnemy()
    {
        // A dead target is released, so from the next frame the projectile flies forward again.
        if (!enemyCore.IsAlive())
        {
            target = null;
            enemyCore = null;
        }
        else
        {
            TryCaptureEnemy();
        }
    }

    protected void TryCaptureEnemy()
    {
        if (!enemyHasBeenCaptured)
        {
            MoveTowardTarget();
        }
        else
        {
            MovementWithCapturedEnemy();
        }
    }

    protected void MoveTowardTarget()
    {
        Vector3 dir = (target.transform.position - transform.position).normalized;
        transform.position += dir * Time.deltaTime * speed;
    }

    protected void MoveForward()
    {
        transform.position += transform.up * Time.deltaTime * speed;
    }

    protected void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Background"))
        {
            FlyOffTheMap();
        }
    }

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (!enemyHasBeenCaptured)
        {
            TryToCaptureEnemy(other);
        }
    }

    private void TryToCaptureEnemy(Collider2D other)
    {
        if (CanCaptureEnemy(other))
        {
            enemyHasBeenCaptured = true;
            InteractWithCapturedEnemy();
        }
    }

    private bool CanCaptureEnemy(Collider2D other)
    {
        // Unity's object test also fails for a destroyed target or enemyCore. Only the tracked
        // enemy's collider captures, so touching any other enemy does nothing.
        return other.CompareTag("enemy") && isReady && target && enemyCore && other.GetComponent<EnemyCore>() == enemyCore;
    }

    protected virtual void MovementWithCapturedEnemy()
    {
        
    }
}
