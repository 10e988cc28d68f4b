/*
 * Shows or hides the parts of the tramp that belong to his walk on the stage, set in the inspector,
 * so that they are hidden while he sleeps on his bench.
 */
using UnityEngine;

public class TrampRendererManager : MonoBehaviour
{
    [SerializeField] private GameObject[] renderers;

    public void SetRenderersActive(bool isActive)
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].SetActive(isActive);
        }
    }
}
