/*
 * Deactivates every direct child. Each child is expected to carry an Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableChildTutorialPanels : MonoBehaviour {

	public void DisableAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).GetComponent<Image>().gameObject.SetActive(false);
        }
    }
}
