/*
 * Turns Shimmer components on or off by whether their position lies inside the main camera's view.
 * Non-cullable shimmers are dropped from the list at Start and never touched. The check then runs
 * every 4 seconds in a coroutine, or only once when cyclic clipping is disabled. DisableAll stops
 * the cycle and switches every listed shimmer off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShimmerCuller : MonoBehaviour {
    [SerializeField] private List<Shimmer> shimmers;
    [SerializeField] private bool cyclicClippingEnabled = true;
    private WaitForSeconds delay;
    private Coroutine cyclicChecking;

    private const float refreshInterval = 4;

    void Start() {
        // Removing these here means no later pass will ever toggle them.
        shimmers.RemoveAll(shimmer=>!shimmer.IsCullable);
        if(cyclicClippingEnabled) {
            delay = new WaitForSeconds(refreshInterval);
            cyclicChecking = StartCoroutine(CyclicChecking());
        } else {
            RunCheckOnce();
        }
    }

    private IEnumerator CyclicChecking() {
        // Checks first, then waits, so the first pass happens on the Start frame. Clearing the
        // flag ends the loop after the current wait.
        while(cyclicClippingEnabled) {
            RunCheckOnce();
            yield return delay;
        }
    }

    private void HandleShimmerVisibility(int i) {
        if(IsVisible(shimmers[i].transform.position)) {
            if(!shimmers[i].enabled) {
                shimmers[i].enabled = true;
            }
        } else {
            if(shimmers[i].enabled) {
                shimmers[i].enabled = false;
            }
        }
    }


    private bool IsVisible(Vector3 position) {
        Vector3 viewportPoint = Camera.main.WorldToViewportPoint(position);
        // Only the transform's point is tested, against viewport bounds 0 to 1 inclusive. A
        // shimmer whose pivot is just off-screen is disabled even if part of it is visible.
        return viewportPoint.x >= 0f && viewportPoint.x <= 1 && viewportPoint.y>=0 && viewportPoint.y <=1;
    }

    /// <summary>
    /// Stops the coroutine first so the next cycle cannot re-enable anything. A later RunCheckOnce
    /// still can.
    /// </summary>
    public void DisableAll() {
        if(cyclicChecking != null) {
            StopCoroutine(cyclicChecking);
            cyclicChecking = null;
        }
        for(int i = 0; i < shimmers.Count; i++) {
            shimmers[i].enabled = false;
        }
    }

    public void RunCheckOnce() {
        for(int i = 0; i < shimmers.Count; i++) {
            HandleShimmerVisibility(i);
        }
    }
}
