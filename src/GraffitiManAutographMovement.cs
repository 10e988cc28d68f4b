/// <summary>
/// Ties the graffiti man's autograph movement to his painting state: it caches his controller and
/// AI on enable, ends painting with -1 and switches him to walking when the autograph is set, and
/// lets him move to an autograph only while walking.
/// </summary>
public class GraffitiManAutographMovement : EnemyAutographMovement
{
    EnemyGraffitiManController enemyGraffitiManController;
    EnemyGraffitiManAI enemyGraffitiManAI;

    protected override void OnEnable()
    {
        base.OnEnable();
        enemyGraffitiManController = GetComponent<EnemyGraffitiManController>();
        enemyGraffitiManAI = GetComponent<EnemyGraffitiManAI>();
    }

    protected override void SetAutograph()
    {
        base.SetAutograph();
        enemyGraffitiManController.FinishPainting(-1);
        enemyGraffitiManAI.graffitiManState = EnemyGraffitiManAI.GraffitiManState.Walking;
    }

    protected override bool CanMoveToAutograph() => base.CanMoveToAutograph() && enemyGraffitiManAI.graffitiManState == EnemyGraffitiManAI.GraffitiManState.Walking;
}
