using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generic Pool (Singleton). Asset only have 1 Pool.
/// </summary>
public class Pool : MonoBehaviour
{
    static GameObject poolHolder;
    static Pool internalInstance;
    Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

    /// <summary>Singleton pattern!</summary>
    public static Pool instance
    {
        get
        {
            if (internalInstance == null)
            {
                poolHolder = new GameObject("Pool");
                internalInstance = poolHolder.AddComponent<Pool>();
            }

            return internalInstance;
        }
    }

    /// <summary>Registers the object prefab. Try to register in Awake()</summary>
    /// <returns>The object prefab.</returns>
    /// <param name="type">Which object</param>
    /// <param name="averageAmount">How many object you wish to pre-init (avoid hitch)</param>
    public List<GameObject> RegisterObjectPrefab(GameObject type, int averageAmount = 0)
    {
        if (type == null)
        {
            Debug.LogWarning("Pool::RegisterObjectPrefab: type is null!");
            return null;
        }

        if (pool.ContainsKey(type.name) == false)
        {
            pool.Add(type.name, new List<GameObject>());

            GameObject resource = new GameObject(type.name);
            resource.transform.SetParent(poolHolder.transform);

            for (int i = 0; i < averageAmount; i++)
            {
                GameObject newObject = Instantiate(type, poolHolder.transform.Find(type.name));
                newObject.SetActive(false);
                pool [type.name].Add(newObject);
            }
        }

        return pool [type.name];
    }

    /// <summary>Draws the object instance from pool.</summary>
    /// <returns>The object instance from pool.</returns>
    /// <param name="type">Which object.</param>
    public GameObject DrawObjectInstanceFromPool(GameObject type)
    {
        if (type == null)
        {
            Debug.LogWarning("Pool::DrawObjectInstanceFromPool: type is null!");
            return null;
        }

        if (pool.ContainsKey(type.name) == false)
        {
            Debug.LogError("Pool::DrawObjectInstanceFromPool: no object of key " + type + "), use RegisterObjectPrefab");
            return null;
        }

        for (int i = 0; i < pool [type.name].Count; i++)
        {
            if (pool [type.name] [i] == null)
            {
                Debug.LogError("Pool::DrawObjectInstanceFromPool: " + type + "[" + i + "] has been deleted");
                return null;
            }
            else
            {
                if (pool [type.name] [i].activeSelf == false)
                {
                    pool [type.name] [i].SetActive(true);
                    return pool [type.name] [i];
                }
            }
        }

        GameObject newObject = Instantiate(type, poolHolder.transform.Find(type.name));
        pool [type.name].Add(newObject);

        return pool [type.name] [pool [type.name].Count - 1];
    }

    /// <summary>Determines whether this instance contains the key type.</summary>
    /// <returns><c>true</c> if this instance contains the specified type; otherwise, <c>false</c>.</returns>
    /// <param name="type">Which key.</param>
    public bool ContainsType(GameObject type)
    {
        return pool.ContainsKey(type.name);
    }
}
