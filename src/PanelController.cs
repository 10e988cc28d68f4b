/*
 * Holds a panel object assigned in the Inspector and exposes a public GoBack method.
 */
using UnityEngine;

public class PanelController : MonoBehaviour
{
    [SerializeField] private GameObject panel;

    public void GoBack() 
    {

    }
}
