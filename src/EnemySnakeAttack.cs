/*
 * Makes a one-shot contact attack. On touching the stage or a barrier it plays the attack sound
 * and deals its strength to that object. It then disables its collider and sets the Fading flag,
 * so it hits once and fades out. Awake adds sqrt(level) / 6 to the strength.
 */
using UnityEngine;

public class EnemySnakeAttack : MonoBehaviour
{
    [SerializeField] private float attackStrength;

    private EnemyCore enemyCore;

    private const float baseDamageMultiplier = 1f / 6;

    private void Awake()
    {
        enemyCore = GetComponent<EnemyCore>();
        attackStrength += GetAttackDamageLevelMultiplier();
    }

    private float GetAttackDamageLevelMultiplier()
    {
        return Mathf.Sqrt(Unlock.numberLevelStatic) * baseDamageMultiplier;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (CheckTag(collider))
        {
            SoundManager.instance.PlaySoundEnemyAttack();
            var attackedObject = collider.GetComponent<IDamageable>();
            attackedObject.TakeHitFromAnEnemy(attackStrength);
            enemyCore._Collider2D.enabled = false;
            enemyCore._EnemyAI.SetAIFlag(EnemyAIBase.Modifiers.Fading, true);
        }
    }

    private static bool CheckTag(Collider2D collider)
    {
        return collider.CompareTag("Stage") || collider.CompareTag("Barriers") || collider.CompareTag("BARRIERS ARMOR");
    }
}
