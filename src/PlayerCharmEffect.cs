/*
 * Charm raises OnCharmed with true and starts a timer; after charmTime seconds it raises
 * OnCharmFinished with false.
 */
using System.Collections;
using UnityEngine;

public class PlayerCharmEffect : MonoBehaviour {

    [SerializeField] private float charmTime = 2;

    public event System.Action<bool> OnCharmed;
    public event System.Action<bool> OnCharmFinished;

    public void Charm() {
        ExtensionMethods.Invoke(OnCharmed, true);
        // Stopping any running wait first means a repeated Charm restarts the full timer, so only
        // the latest call ends the charm.
        StopAllCoroutines();
        StartCoroutine(WaitForCharmToEnd());
    }

    private IEnumerator WaitForCharmToEnd() {
        yield return new WaitForSeconds(charmTime);
        ExtensionMethods.Invoke(OnCharmFinished, false);
    }
}
