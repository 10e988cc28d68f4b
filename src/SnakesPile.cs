/*
 * A falling pile that stops at a random height and then releases snakes from an object pool. Awake
 * registers the prefabs, OnEnable picks a stop height, and Update freezes the pile and fires its
 * fall animation at that height. SMBSnakesPileFallen calls SpawnSnakes when the animator leaves
 * that state.
 */
using UnityEngine;

public class SnakesPile : MonoBehaviour 
{
    [SerializeField] private GameObject[] snakePrefabs;

    private float fallCoordinate;

    private const float minYCoordinate = -4.5f;
    private const float maxYCoordinate = -3f;

    private void Awake()
    {
        for (int i = 0; i < snakePrefabs.Length; i++)
        {
            Pool.instance.RegisterObjectPrefab(snakePrefabs[i], 2);
        }
    }

    void OnEnable()
    {
        fallCoordinate = Random.Range(minYCoordinate, maxYCoordinate);
        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }

    private void Update()
    {
        // The body-type check makes this fire only once per enable, because the body turns static
        // here.
        if (transform.position.y < fallCoordinate && gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
        {
            transform.position = new Vector3(transform.position.x, transform.position.y, -1);
            gameObject.GetComponent<Animator>().SetTrigger("fall");
            gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }

    public void SpawnSnakes()
    {
        // The integer Range excludes its maximum, so this spawns 3, 4 or 5 snakes.
        int spawnCount = Random.Range(3, 6);
        for (int i = 0; i < spawnCount; i++)
        {
            Vector3 offset = ExtensionMethods.GetRandomVector(.5f);
            DrawSnake().transform.position = transform.position + offset;
        }
    }

    private GameObject DrawSnake()
    {
        return Pool.instance.DrawObjectInstanceFromPool(snakePrefabs[Random.Range(0, snakePrefabs.Length)]);
    }

}
