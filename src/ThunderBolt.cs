/*
 * Any collider tagged "enemy" that enters the trigger takes 4 damage and a 3-second stun.
 */
using UnityEngine;

public class ThunderBolt : MonoBehaviour
{
    private float damage = 4f;
    private float stunTime = 3f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("enemy"))
        {
            other.GetComponent<EnemyCore>()._EnemyController.StruckWithThunder(damage, stunTime);
        }
    }
}
