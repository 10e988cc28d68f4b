/*
 * Lets the player drag a spot marker from the skill button to choose the dive target. On a valid
 * drop it caps the target height, activates the CrowdDive found in the scene and turns on the
 * cooldown object. Shooting for all musicians is turned off for the whole drag and turned back on
 * when it ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A script for guitarist active skill functionality.
/// </summary>
public class CrowdDiveSkill : Skill, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private GameObject spot;

    private GameObject itemBeingDragged;

    private SkillCooldownAnimation cooldown;
    private const float MIN_Y_POS = -1.1f;

    private void Awake()
    {
        cooldown = cooldownObject.GetComponent<SkillCooldownAnimation>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A drag started during cooldown spawns nothing, and the null checks in OnDrag and
        // OnEndDrag then ignore it.
        if (cooldown.CooldownFinished)
        {
            PlayerController.canShoot = false;
            itemBeingDragged = Instantiate(spot, new Vector3(transform.position.x, transform.position.y, -1), Quaternion.identity);
            itemBeingDragged.SetActive(true);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (itemBeingDragged != null)
            itemBeingDragged.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (itemBeingDragged != null)
        {
            if(itemBeingDragged.GetComponent<DragAndDropBase>().IsPositionValid())
            {
                SetYPosition();
                cooldownObject.SetActive(true);
            }

            // The marker is destroyed whether or not the drop was valid.
            Destroy(itemBeingDragged);
            PlayerController.canShoot = true;
        }
    }

    private void SetYPosition()
    {
        // Targets are capped at y = -1.1: a drop at (3, 0.5) becomes (3, -1.1), while a drop at
        // (3, -2) is kept.
        if (itemBeingDragged.transform.position.y >= MIN_Y_POS)
        {
            FindObjectOfType<CrowdDive>().ActivateSkill(new Vector2(itemBeingDragged.transform.position.x, MIN_Y_POS));
        }
        else
        {
            FindObjectOfType<CrowdDive>().ActivateSkill(itemBeingDragged.transform.position);
        }
    }
}
