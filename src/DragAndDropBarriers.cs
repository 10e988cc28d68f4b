/*
 * Placement rules for barriers: a drop is valid only when the cursor lies inside fixed world
 * bounds and none of the object's box colliders overlaps an object tagged enemy. UpdateLayer sets
 * the draw order from height and plays the attached sound.
 */
using UnityEngine;

public class DragAndDropBarriers : DragAndDropBase
{
    private const float MAX_Y_POS = -4.5f;
    private const float LEFT_X_POS = -3.25f;
    private const float RIGHT_X_POS = 6.98f;

    private BoxCollider2D[] colliders;
    private SpriteRenderer spriteRenderer;
    private AudioSource audioSource;


    void Awake()
    {
        base.Awake();

        this.audioSource = base.GetComponent<AudioSource>();
        // Every BoxCollider2D is kept, so a barrier built from several boxes is tested box by box.
        this.colliders = base.GetComponents<BoxCollider2D>();
        this.spriteRenderer = base.GetComponent<SpriteRenderer>();
    }

    public override bool IsPositionValid()
    {
        return CheckIfWithinBorders() && CheckIfNotOnEnemy();
    }

    public void UpdateLayer()
    {
        audioSource.Play();

        const float baseSortingLayer = 575;
        const float sortingOrderPerDistance = 37;

        // Higher objects get a lower order and draw behind lower ones: y = -2 gives 575 + 74 =
        // 649, and y = 1 gives 538; the int cast truncates toward zero.
        float valueSortingLayerByYPosition = baseSortingLayer - sortingOrderPerDistance * transform.position.y;

        spriteRenderer.sortingOrder = (int) valueSortingLayerByYPosition;
    }

    private bool CheckIfWithinBorders()
    {
        return mousePosition.y > MAX_Y_POS && mousePosition.x >= LEFT_X_POS && mousePosition.x <= RIGHT_X_POS;
    }

    private bool CheckIfNotOnEnemy()
    {
        int numberOfEnemiesColliding = 0;
        foreach (BoxCollider2D colliderItem in this.colliders)
        {
            Collider2D[] collisions = Physics2D.OverlapBoxAll((Vector2) transform.position + colliderItem.offset, colliderItem.size, 0);

            for (int i = 0; i < collisions.Length; i++)
            {
                if (collisions[i].CompareTag("enemy"))
                    numberOfEnemiesColliding++;
            }
        }

        return numberOfEnemiesColliding == 0;
    }
}
