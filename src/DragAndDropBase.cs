/*
 * Shared drag-and-drop logic. While the left button is held, the object follows the cursor in
 * world space and is tinted green or red according to the subclass's IsPositionValid. On release
 * it stays in place, or, if the position is invalid, the object is destroyed and
 * PlayerController.canShoot is set to true.
 */
using UnityEngine;

public abstract class DragAndDropBase : MonoBehaviour {

    #region Variables

    protected Vector3 mousePosition;
    protected bool hasBeenDropped = false;
    protected Renderer rendererComponent;

    Color32 red = new Color32(255, 49, 49, 116);
    Color32 green = new Color32(000, 255, 002, 114);

    #endregion

    #region Methods

    protected void Awake()
    {
        this.rendererComponent = this.gameObject.GetComponent<Renderer>();
    }

    protected void OnEnable()
    {
        // Reset here so that an object enabled again can be dragged once more.
        hasBeenDropped = false;
    }

    protected void Update () {

        if (Input.GetMouseButton(0) && hasBeenDropped == false)
        {
            this.mousePosition = Input.mousePosition;
            this.mousePosition = Camera.main.ScreenToWorldPoint(this.mousePosition);

            if (!this.IsPositionValid())
            {
                this.rendererComponent.material.color = red;
            }
            else
            {
                this.rendererComponent.material.color = green;
            }

            // With t = 1, Lerp returns the cursor point exactly, so the object snaps to it; going
            // through Vector2 sets z to 0.
            transform.position = Vector2.Lerp(transform.position, this.mousePosition, 1);
        }            

        if(Input.GetMouseButtonUp(0) && this.hasBeenDropped == false)
        {
            this.hasBeenDropped = true;
            this.rendererComponent.material.color = new Color32(255, 255, 255, 255);

            if (!this.IsPositionValid())
            {
                Destroy(this.gameObject);
                PlayerController.canShoot = true;
            }
        }
    }

    public abstract bool IsPositionValid();

    #endregion
}
