/*
 * A pentagram drop is valid only while the cursor's world point is above MAX_Y_POS and between
 * LEFT_X_POS and RIGHT_X_POS inclusive.
 */
using UnityEngine;

public class DragAndDropPentagram : DragAndDropBase
{
    private const float MAX_Y_POS = -5;
    private const float LEFT_X_POS = -4.3f;
    private const float RIGHT_X_POS = 8.4f;

    public override bool IsPositionValid()
    {
        return mousePosition.y > MAX_Y_POS && mousePosition.x >= LEFT_X_POS && mousePosition.x <= RIGHT_X_POS;
    }
}
