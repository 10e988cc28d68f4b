/// <summary>
/// StopWalking saves the current speed and sets it to zero; ContinueWalking restores the saved
/// speed.
/// </summary>
public class EnemyBunnyMovement : LandEnemyMovement
{
    float cachedMoveSpeed;

    public void StopWalking()
    {
        cachedMoveSpeed = CurrentMoveSpeed;
        CurrentMoveSpeed = 0f;
    }

    public void ContinueWalking()
    {
        CurrentMoveSpeed = cachedMoveSpeed;
    }
}
