/// <summary>
/// Moves only while it is flying and not immobilized. Each enable sets it flying again and turns
/// its collider back on.
/// </summary>
public class EnemyCannonManAI : EnemyAIBase
{
    public bool IsFlying { private get; set; }

    private void OnEnable()
    {
        IsFlying = true;
        enemyCore._Collider2D.enabled = true;
    }

    #region EnemyAIBase implementation

    public override bool CanMove()
    {
        return IsFlying && !IsImmobilized();
    }
    #endregion
}
