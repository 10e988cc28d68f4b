/*
 * Destroys this component's game object after the given number of seconds, using a coroutine
 * started by startDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyEnemyAfterDeathAnimation : MonoBehaviour
{
    public void startDestroy(float timeAfterWhichObjectDestroyed)
    {
        StartCoroutine(destroy(timeAfterWhichObjectDestroyed));
    }

    private IEnumerator destroy(float timeAfterWhichObjectDestroyed)
    {
        yield return new WaitForSeconds(timeAfterWhichObjectDestroyed);
        Destroy(gameObject);
    }
}
