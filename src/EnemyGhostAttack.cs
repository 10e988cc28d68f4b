/*
 * Adds one sixth of Unlock.numberLevelStatic to the serialized attack strength, once, in Awake
 * (level 6 adds 1). It deals that damage to the IDamageable on the struck object.
 */
using UnityEngine;

public class EnemyGhostAttack : MonoBehaviour
{
    [SerializeField] private float attackStrength;

    private const float baseDamageMultiplier = 1/6f;

    void Awake()
    {
        attackStrength += GetAttackDamageLevelMultiplier();
    }

    private float GetAttackDamageLevelMultiplier()
    {
        return Unlock.numberLevelStatic * baseDamageMultiplier;     
    }


    public void Attack(GameObject other)
    {
        other.GetComponent<IDamageable>().TakeHitFromAnEnemy(attackStrength);
    }
}
