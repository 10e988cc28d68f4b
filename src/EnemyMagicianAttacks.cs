/*
 * Spawns the magician's attacks from the object pool. It can fire one charm projectile from the
 * shot point and tell it to pick its target, or spawn a number of doves or bunnies at the creature
 * spawn point. Awake registers every prefab with the pool before any draw.
 */
using UnityEngine;

public class EnemyMagicianAttacks : MonoBehaviour
{
    [Header("Charm")]
    [SerializeField] private GameObject charmProjectilePrefab;
    [SerializeField] private Transform  pointShot;


    [SerializeField] private Transform  creatureSpawnPoint;
    [SerializeField] private GameObject bunnyPrefab;
    [SerializeField] private GameObject dovePrefab;

    private void Awake()
    {
        RegisterPrefabs();
    }

    private void RegisterPrefabs()
    {
        Pool.instance.RegisterObjectPrefab(charmProjectilePrefab);
        Pool.instance.RegisterObjectPrefab(bunnyPrefab);
        Pool.instance.RegisterObjectPrefab(dovePrefab);
    }

    public void CastSpell()
    {
        var charmProjectile = Pool.instance.DrawObjectInstanceFromPool(charmProjectilePrefab);

        charmProjectile.transform.position =
            pointShot.position;

        var projScript = charmProjectile.GetComponent<EnemyCharmProjectile>();
        projScript.SetupTarget();
    }

    /// <summary>
    /// number is a float, so the loop runs ceil(number) times; for example, 1.5 spawns two doves.
    /// </summary>
    public void SpawnDove(float number)
    {
        for (var i = 0; i < number; i++)
        {
            var dove = Pool.instance.DrawObjectInstanceFromPool(dovePrefab);

            dove.transform.position =
                creatureSpawnPoint.position;
        }
    }

    /// <summary>
    /// Rounds up the same way as SpawnDove, so 2.2 spawns three bunnies.
    /// </summary>
    public void SpawnBunny(float number)
    {
        for (var i = 0; i < number; i++)
        {
            var rabbit = Pool.instance.DrawObjectInstanceFromPool(bunnyPrefab);

            rabbit.transform.position =
                creatureSpawnPoint.position;
        }
    }
}
