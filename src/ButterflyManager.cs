/*
 * Spawns one butterfly at load and keeps it inactive, then every five seconds shows it at the
 * spawn point when the stage is calm, or calls SetHiding on a visible one when it is not. Calm
 * means fewer than four active enemies and no bats or bees counted.
 */
using System.Collections;
using UnityEngine;

public class ButterflyManager : MonoBehaviour
{

    [SerializeField]
    private GameObject butterflyPrefab;

    [SerializeField]
    private GameObject zombieButterflyPrefab;

    [SerializeField]
    private Transform butterflySpawnPosition;

    private const float updateRate = 5;


    private const int maxEnemiesOnStage = 4;

    private Butterfly butterfly;


    private void Awake()
    {
        GameObject prefab = Unlock.IsCemeteryLevel() ? zombieButterflyPrefab : butterflyPrefab;
        GameObject go = Instantiate(prefab, butterflySpawnPosition.position, Quaternion.identity);
        butterfly = go.GetComponent<Butterfly>();
        // Starting inactive lets the first coroutine check decide whether it appears.
        go.SetActive(false);
    }

    private void Start()
    {
        StartCoroutine(UpdateButterfly());
    }

    private IEnumerator UpdateButterfly()
    {
        var updateDelay = new WaitForSeconds(updateRate);

        while (true)
        {
            if (butterfly.gameObject.activeSelf)
            {
                if (!IsSceneSafe())
                {
                    butterfly.SetHiding();
                }
            }
            else
            {
                if (IsSceneSafe())
                {
                    // Moves it back before reactivating, so it reappears at the spawn point rather
                    // than where it was last.
                    butterfly.transform.position = butterflySpawnPosition.position;
                    butterfly.gameObject.SetActive(true);
                }
            }

            yield return updateDelay;
        }
    }


    private bool IsSceneSafe()
    {
        // With three active enemies and no bats or bees this is true; a fourth enemy makes it
        // false.
        return EnemiesManager.instance.ActiveEnemies.Count < maxEnemiesOnStage
            && EnemyWhoScares.batsCounter == 0
            && EnemyWhoScares.beesCounter == 0;
    }
}
