using UnityEngine;
using UnityEngine.EventSystems;

public class HideManagerOnClick : MonoBehaviour, IPointerClickHandler
{
    //click to continue when hide manager arrow was clicked
    public void OnPointerClick(PointerEventData eventData)
    {
        NotificationSystem.instance.HideManager();
    }
}
