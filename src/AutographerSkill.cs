/*
 * Lets the player drag an autograph out of a skill button into the scene and drop it there once
 * the skill's cooldown has finished. OnBeginDrag creates the autograph on first use and
 * reactivates the same object on later drags, OnDrag makes it follow the pointer, and OnEndDrag
 * either starts it along with the cooldown or hides it again. Shooting is turned off for the whole
 * drag and turned back on at the end, and the autograph's colliders stay off while it moves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AutographerSkill : Skill, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField] private GameObject autographPrefab;
    /// <summary>
    /// One instance is kept and reused across drags; a failed drop only deactivates it.
    /// </summary>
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
            if (itemBeingDragged == null)
            {
                itemBeingDragged = Instantiate(autographPrefab);
            }
            else
            {
                itemBeingDragged.SetActive(true);
            }

            SetColliders(itemBeingDragged, false);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (itemBeingDragged != null && cooldown.CooldownFinished)
        {
            itemBeingDragged.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (itemBeingDragged != null && cooldown.CooldownFinished)
        {
            if (itemBeingDragged.GetComponent<DragAndDropBase>().IsPositionValid())
            {
                cooldownObject.SetActive(true);
                SetYPosition();
            }
            else
            {
                itemBeingDragged.SetActive(false);
            }
            SetColliders(itemBeingDragged, true);

            PlayerController.canShoot = true;
        }
    }

    /// <summary>
    /// A valid drop at or above -1.1 starts the autograph at the same x with y set to -1.1, while a
    /// drop at y = -2 starts it at the pointer's world position instead.
    /// </summary>
    private void SetYPosition()
    {
        if(itemBeingDragged.transform.position.y >= MIN_Y_POS){
            itemBeingDragged.GetComponent<Autograph>().StartAutograph(new Vector2(itemBeingDragged.transform.position.x, MIN_Y_POS));
        }
        else
        {
            itemBeingDragged.GetComponent<Autograph>().StartAutograph(Camera.main.ScreenToWorldPoint(Input.mousePosition));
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
