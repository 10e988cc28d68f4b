/*
 * Lets the player drag a thunder cloud out of the skill icon and drop it on the field. Once the
 * cooldown is finished, starting a drag spawns the cloud with its colliders off and blocks
 * shooting, and dragging moves the cloud under the pointer. A drop that the cloud's
 * DragAndDropBase accepts spawns the storm animation, starts the cooldown, restores shooting and
 * colliders, and clears the cloud a second later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class ThunderCloudSkill : Skill, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private GameObject thunderCloudPrefab;
    [SerializeField]
    private GameObject thunderCloudAnimationPrefab;
    private const float MIN_Y_POS = -0.8f;

    private GameObject itemBeingDragged;

    #region Drag and drop implementation
    public void OnBeginDrag(PointerEventData eventData)
    {
        SkillCooldownAnimation cooldown = cooldownObject.GetComponent<SkillCooldownAnimation>();

        if (cooldown.CooldownFinished)
        {
            PlayerController.canShoot = false;
            itemBeingDragged = Instantiate(thunderCloudPrefab,
                new Vector3(transform.position.x, transform.position.y, -1), transform.rotation);
            itemBeingDragged.SetActive(true);
            SetColliders(itemBeingDragged, false);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Check if a cloud exists, and if so - make it follow the finger
        if (itemBeingDragged != null)
        {
            // Casting to Vector2 drops z, so the cloud moves from its spawn depth of -1 to z = 0.
            itemBeingDragged.transform.position = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Nothing happens on an invalid drop, or if the drag never spawned a cloud.
        if (itemBeingDragged != null && itemBeingDragged.GetComponent<DragAndDropBase>().IsPositionValid())
        {
            InstantiateStorm();
            cooldownObject.SetActive(true);
            itemBeingDragged.GetComponent<SpriteRenderer>().enabled = false;

            StartCoroutine(SetItemBeingDraggedFalse());
            PlayerController.canShoot = true;
            SetColliders(itemBeingDragged, true);
        }
    }

    private void InstantiateStorm()
    {
        Vector3 spawnPosition = itemBeingDragged.transform.position + Vector3.up * 2;

        // Low drops get the storm 2 units above them, while drops from y = -0.8 upward pin it at y
        // = 1.2; e.g. a drop at y = -2 spawns at 0, but one at 0.5 spawns at 1.2.
        if (itemBeingDragged.transform.position.y >= MIN_Y_POS)
        {
            spawnPosition.Set(itemBeingDragged.transform.position.x, 1.2f, itemBeingDragged.transform.position.z);
        }

        Instantiate(thunderCloudAnimationPrefab, spawnPosition, itemBeingDragged.transform.rotation);
    }

    private IEnumerator SetItemBeingDraggedFalse()
    {
        yield return new WaitForSeconds(1f);
        // The null check covers the object being destroyed during the one-second wait.
        if (itemBeingDragged != null)
        {
            itemBeingDragged.SetActive(false);
        }
        itemBeingDragged = null;
    }

    private void SetColliders(GameObject target, bool enabled)
    {
        Collider2D[] collidersOnObject = target.GetComponents<Collider2D>();
        for (int i = 0; i < collidersOnObject.Length; i++)
        {
            collidersOnObject[i].enabled = enabled;
        }
    }
    #endregion
}
