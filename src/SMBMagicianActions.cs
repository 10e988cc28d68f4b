/*
 * On leaving its state, runs the magician action chosen in the Inspector: a teleport coroutine, a
 * bunny or dove summon, or a spell.
 */
using UnityEngine;

public class SMBMagicianActions : StateMachineBehaviour
{
    public enum OnExitAction
    {
        TeleportStart,
        TeleportEnd,
        BunnySpawn,
        DoveSpawn,
        CastSpell,
        ReturnToWalking
    }

    [SerializeField] private OnExitAction onExitAction;

    /// <summary>
    /// This field is static, so one cached controller is shared by every instance of this
    /// behaviour. It is fetched only while it is null.
    /// </summary>
    private static EnemyMagicianController enemyMagicianController;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (enemyMagicianController == null)
        {
            enemyMagicianController = animator.GetComponent<EnemyMagicianController>();            
        }

        // TeleportEnd and ReturnToWalking have no case here, so they cause no call.
        switch (onExitAction)
        {
            case OnExitAction.TeleportStart:
                // Teleport is started as a coroutine on the controller, so it runs on that
                // MonoBehaviour across frames.
                enemyMagicianController.StartCoroutine(enemyMagicianController.Teleport());
                break;

            case OnExitAction.BunnySpawn:
                enemyMagicianController.BunnyAttack();
                break;

            case OnExitAction.DoveSpawn:
                enemyMagicianController.DoveAttack();
                break;

            case OnExitAction.CastSpell:
                enemyMagicianController.SpellAttack();
                break;
        }
    }
}
