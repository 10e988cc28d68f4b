/// <summary>
/// Accepts a drop only when the inherited mousePosition has x from -1 up to but not including 8.5,
/// and y above -4.8.
/// </summary>
public class DragAndDropAutograph : DragAndDropBase
{
    const float LEFT_X_POS = -1; 
    const float RIGHT_X_POS = 8.5f;
    const float MAX_Y_POS = -4.8f;

    public override bool IsPositionValid()
    {
        return (mousePosition.x >= LEFT_X_POS &&
                mousePosition.x < RIGHT_X_POS &&
                mousePosition.y > MAX_Y_POS);
    }
}
