/*
 * Moves the cannon until SetStationary is called, then triggers the ignite animation and, 1.5
 * seconds later, kaboom. Each enable clears the stationary flag and shows the health bar again.
 */
using System.Collections;

using UnityEngine;

public class EnemyCannonAI : EnemyAIBase
{
    [SerializeField]
    private SpriteRenderer healthBar;

    private bool reachedDestination;

    private void OnEnable()
    {
        reachedDestination = false;
        healthBar.gameObject.SetActive(true);
    }

    public void SetStationary()
    {
        // Setting this before the coroutine makes CanMove return false from now on.
        reachedDestination = true;

        StartCoroutine(WaitAndShoot());
    }

    private IEnumerator WaitAndShoot()
    {
        enemyCore._Animator.SetTrigger("ignite");
        yield return new WaitForSeconds(1.5f);

        enemyCore._Animator.SetTrigger("kaboom");
    }

    #region EnemyAIBase implementation

    public override bool CanMove()
    {
        // The cannon stops for good once it is stationary, not only while it is immobilized.
        return !IsImmobilized() && !reachedDestination;
    }
    #endregion
}
