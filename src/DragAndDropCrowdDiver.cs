/// <summary>
/// A drop is valid only for mouse x in [-3.6, 8.4) and y above -4.75.
/// </summary>
public class DragAndDropCrowdDiver : DragAndDropBase
{
    const float LEFT_X_POS = -3.6f;
    const float RIGHT_X_POS = 8.4f;
    const float MAX_Y_POS = -4.75f;
    public override bool IsPositionValid()
    {
        return mousePosition.x >= LEFT_X_POS && mousePosition.x < RIGHT_X_POS && mousePosition.y > MAX_Y_POS;
    }
}
