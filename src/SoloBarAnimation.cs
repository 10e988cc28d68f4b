/*
 * Swaps the Image to a randomly chosen sprite every interval seconds for as long as the coroutine
 * runs; the same sprite may be picked twice in a row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoloBarAnimation : MonoBehaviour
{
    [SerializeField] private List<Sprite> soloBarSprites;
    [SerializeField] private float interval;

    IEnumerator Start()
    {
        var delay = new WaitForSeconds(interval);
        var image = gameObject.GetComponent<Image>();

        while (true)
        {
            var index = Random.Range(0, soloBarSprites.Count);

            image.sprite = soloBarSprites[index];

            yield return delay;
        }
    }
}
