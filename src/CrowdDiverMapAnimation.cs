/*
 * Hides its image. If maxUnlockedLevel is at least 58, it waits 5 to 10 seconds, then shows the
 * image and triggers "play".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CrowdDiverMapAnimation : MonoBehaviour {

    private const string TRIGGER_PLAY = "play";

    private IEnumerator Start()
    {
        GetComponent<Image>().color = Color.clear;
        if (SavedGameProgress.instance.maxUnlockedLevel < 58)
            yield break;

        yield return new WaitForSeconds(Random.Range(5f, 10f));

        GetComponent<Image>().color = Color.white;

        GetComponent<Animator>().SetTrigger(TRIGGER_PLAY);
    }
}
