/*
 * Hides mainPanel when this UI element is clicked. The CanDisable property can turn this off at
 * runtime.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DisablePanelOnClick : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private GameObject mainPanel;

    [SerializeField]
    private bool canDisable = true;

    public bool CanDisable
    {
        get
        {
            return canDisable;
        }

        set
        {
            canDisable = value;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (CanDisable)
        {
            mainPanel.SetActive(false);
        }
    }
}
