/*
 * Lets the player drag a new pentagram out of the skill button and place it in the scene.
 * OnBeginDrag spawns it only after the cooldown has finished. OnDrag keeps it under the pointer.
 * OnEndDrag places it only where its DragAndDropBase component accepts the position.
 * itemBeingDragged links the three handlers and is cleared after a successful drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PentagramSkill : Skill, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    GameObject pentagramPrefab;

    [SerializeField]
    Sprite pentagramSpriteDrop;

    GameObject itemBeingDragged;

    private SkillCooldownAnimation cooldown;

    const float MIN_Y_POS = -1.3f;
    
    void Awake()
    {
        cooldown = cooldownObject.GetComponent<SkillCooldownAnimation>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!cooldown.CooldownFinished) return;

        PlayerController.canShoot = false;
        itemBeingDragged = Instantiate(pentagramPrefab);
        itemBeingDragged.SetActive(true);
        SetColliders(itemBeingDragged, false);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (itemBeingDragged != null)
        {
            // The Vector2 cast drops the camera's z, so the pentagram sits at z = 0.
            itemBeingDragged.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (itemBeingDragged != null && itemBeingDragged.GetComponent<DragAndDropBase>().IsPositionValid())
        {
            GameUIManager gameUIManager = FindObjectOfType<GameUIManager>();
            itemBeingDragged.GetComponent<SpriteRenderer>().sprite = gameUIManager.pentagramDropSprite;
            SetYPosition();
            cooldownObject.SetActive(true);
            PlayerController.canShoot = true;
            SetColliders(itemBeingDragged, true);
            itemBeingDragged = null;
        }
    }

    private void SetYPosition()
    {
        // Drops at or above y = -1.3 are pulled down to it; e.g. y = 0.5 becomes -1.3, while -2
        // stays where it is.
        if (itemBeingDragged.transform.position.y >= MIN_Y_POS)
        {
            itemBeingDragged.transform.position = new Vector2(itemBeingDragged.transform.position.x, MIN_Y_POS);
        }
    }

    private void SetColliders(GameObject target, bool enabled)
    {
        var colliders = target.GetComponents<Collider2D>();
        foreach(var collider in colliders)
        {
            collider.enabled = enabled;
        }
    }
}
