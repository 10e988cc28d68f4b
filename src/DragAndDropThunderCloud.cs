/// <summary>
/// A drop is valid only for mouse x in [-3.65, 8.5], both ends included, and y above -5.
/// </summary>
public class DragAndDropThunderCloud : DragAndDropBase
{
    const float MAX_Y_POS = -5.0f;
    const float LEFT_X_POS = -3.65f;
    const float RIGHT_X_POS = 8.5f;

    public override bool IsPositionValid()
    {
        return mousePosition.y > MAX_Y_POS && mousePosition.x >= LEFT_X_POS && mousePosition.x <= RIGHT_X_POS;
    }
}
