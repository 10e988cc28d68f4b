/*
 * Throws pooled donut prefabs from throwPoint when the animation calls Throw, picking each donut
 * uniformly from the donuts array. The PoliceEventController found at Start decides how many: a
 * boosted throw scatters several donuts, otherwise one lands exactly on the throw point.
 */
using UnityEngine;

public class EnemyDonutAttack : MonoBehaviour
{
    public PoliceEventController EventControllerController { get; set; }

    [SerializeField] private GameObject[] donuts;
    [SerializeField] private Transform throwPoint;

    void Awake()
    {
        for (int i = 0; i < donuts.Length; i++)
        {
            Pool.instance.RegisterObjectPrefab(donuts[i], 1);
        }
    }

    void Start()
    {
        EventControllerController = FindObjectOfType<PoliceEventController>();
    }

    //called from animation
    public void Throw()
    {
        if (EventControllerController.IsBoosted)
        {
            // The int overload excludes the upper bound, so 4 to 6 donuts spawn, each within one
            // unit of the throw point on both axes.
            int donutsToSpawn = Random.Range(4, 7);

            for (int i = 0; i < donutsToSpawn; i++)
            {
                Vector3 offset = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
                Vector3 newPosition = throwPoint.position + offset;

                DrawRandomDonut().transform.position = newPosition;
            }
        }
        else
        {
            DrawRandomDonut().transform.position = throwPoint.position;
        }
    }

    private GameObject DrawRandomDonut()
    {
        return Pool.instance.DrawObjectInstanceFromPool(donuts[Random.Range(0, donuts.Length)]);
    }
}
