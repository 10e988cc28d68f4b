/*
 * Hides the assigned mainPanel whenever this object receives a pointer click from Unity's event
 * system.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Contracts
{
    public class DisableContractsPanel : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private GameObject mainPanel;
        public void OnPointerClick(PointerEventData eventData)
        {
            mainPanel.SetActive(false);

        }
    }
}
