/*
 * Throws the configured projectiles one per call, in array order, drawing each from the pool.
 * After the last one it tells the movement component the throw is finished and starts again at the
 * first. Enabling the object resets the index.
 */
using UnityEngine;

public class EnemyJugglerAttack : MonoBehaviour
{
    [SerializeField] public Transform throwPoint;
    [SerializeField] private GameObject[] throwables;

    private int currentProjectileIndex;

    private EnemyJugglerMovement enemyJugglerMovement;

    private void Awake()
    {
        enemyJugglerMovement = GetComponent<EnemyJugglerMovement>();

        for (var i = 0; i < throwables.Length; i++)
        {
            Pool.instance.RegisterObjectPrefab(throwables[i], 1);
        }
    }

    private void OnEnable()
    {
        currentProjectileIndex = 0;
    }

    public void ThrowProjectile()
    {
        var current =
            Pool.instance.DrawObjectInstanceFromPool(throwables[currentProjectileIndex++]);

        current.transform.position =
            transform.position + throwPoint.localPosition;

        // With three throwables, calls 1 and 2 only spawn. Call 3 spawns the last one,
        // FinishThrowing picks a new point, and the index returns to 0.
        if (currentProjectileIndex >= throwables.Length)
        {
            enemyJugglerMovement.FinishThrowing();
            currentProjectileIndex = 0;
        }
    }
}
