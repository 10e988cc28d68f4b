/*
 * Places a gate by drag and drop, but only when the skill cooldown has finished. A new gate is
 * instantiated at the start of every drag and follows the pointer with its colliders off. On
 * release, a valid position starts the cooldown, pushes the gate down to the y limit and updates
 * its layer. Shooting is disabled for the drag and restored at its end.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GateSkill : Skill, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private GameObject newGate;
    private GameObject itemBeingDragged;
    private SkillCooldownAnimation cooldown;

    private const float MIN_Y_POS = -1.1f;

    private void Awake()
    {
        cooldown = cooldownObject.GetComponent<SkillCooldownAnimation>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (cooldown.CooldownFinished)
        {
            PlayerController.canShoot = false;
            itemBeingDragged = Instantiate(newGate);
            SetColliders(itemBeingDragged, false);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (itemBeingDragged != null)
        {
            itemBeingDragged.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (itemBeingDragged != null)
        {
            if (itemBeingDragged.GetComponent<DragAndDropBase>().IsPositionValid())
            {
                cooldownObject.SetActive(true);
                SetYPosition();
                itemBeingDragged.GetComponent<DragAndDropBarriers>().UpdateLayer();
            }

            SetColliders(itemBeingDragged, true);
            // Clearing the reference ends this drag, so the next OnBeginDrag makes a fresh gate
            // and stray OnDrag or OnEndDrag calls do nothing.
            itemBeingDragged = null;

            PlayerController.canShoot = true;
        }
    }

    /// <summary>
    /// Clamps only downwards: a gate at y = 0.5 moves to -1.1, while one at y = -2 keeps its
    /// position.
    /// </summary>
    private void SetYPosition()
    {
        if (itemBeingDragged.transform.position.y >= MIN_Y_POS)
        {
            itemBeingDragged.transform.position = new Vector2(itemBeingDragged.transform.position.x, MIN_Y_POS);
        }
    }
    
    private void SetColliders(GameObject target, bool enabled)
    {
        Collider2D[] colliders = target.GetComponents<Collider2D>();

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = enabled;
        }
    }
}
