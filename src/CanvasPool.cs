using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Generic Pool (Singleton) for UI objects: the twin of Pool whose objects live on the scene's
/// canvas, in a holder put at SiblingIndex among the canvas's children (so they draw in that layer).
/// </summary>
public class CanvasPool : MonoBehaviour
{
    static GameObject poolHolder;
    static CanvasPool internalInstance;
    Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();
    int siblingIndex;

    /// <summary>Singleton pattern!</summary>
    public static CanvasPool instance
    {
        get
        {
            if (internalInstance == null)
            {
                poolHolder = new GameObject("CanvasPool");
                Canvas canvas = GetRootCanvas();
                if (canvas != null)
                {
                    poolHolder.transform.SetParent(canvas.transform);
                }
                internalInstance = poolHolder.AddComponent<CanvasPool>();
            }

            return internalInstance;
        }
    }

    /// <summary>Place of the pool's holder among the canvas's children.</summary>
    public int SiblingIndex
    {
        get { return siblingIndex; }
        set
        {
            siblingIndex = value;
            poolHolder.transform.SetSiblingIndex(value);
        }
    }

    static Canvas GetRootCanvas()
    {
        foreach (Canvas canvas in FindObjectsOfType<Canvas>())
        {
            if (canvas.transform.parent == null)
            {
                return canvas;
            }
        }

        return null;
    }

    /// <summary>Registers the object prefab. Try to register in Awake()</summary>
    /// <returns>The object prefab.</returns>
    /// <param name="type">Which object</param>
    /// <param name="averageAmount">How many object you wish to pre-init (avoid hitch)</param>
    public List<GameObject> RegisterObjectPrefab(GameObject type, int averageAmount = 0)
    {
        if (type == null)
        {
            Debug.LogWarning("CanvasPool::RegisterObjectPrefab: type is null!");
            return null;
        }

        if (pool.ContainsKey(type.name) == false)
        {
            pool.Add(type.name, new List<GameObject>());

            GameObject resource = new GameObject(type.name);
            resource.transform.SetParent(poolHolder.transform);

            for (int i = 0; i < averageAmount; i++)
            {
                GameObject newObject = Instantiate(type, resource.transform);
                newObject.SetActive(false);
                pool[type.name].Add(newObject);
            }
        }

        return pool[type.name];
    }

    /// <summary>Draws the object instance from pool.</summary>
    /// <returns>The object instance from pool.</returns>
    /// <param name="type">Which object.</param>
    public GameObject DrawObjectInstanceFromPool(GameObject type)
    {
        if (type == null)
        {
            Debug.LogWarning("CanvasPool::DrawObjectInstanceFromPool: type is null!");
            return null;
        }

        if (pool.ContainsKey(type.name) == false)
        {
            Debug.LogError("CanvasPool::DrawObjectInstanceFromPool: no object of key " + type + "), use RegisterObjectPrefab");
            return null;
        }

        List<GameObject> objects = pool[type.name];
        for (int i = 0; i < objects.Count; i++)
        {
            if (objects[i] == null)
            {
                Debug.LogError("CanvasPool::DrawObjectInstanceFromPool: " + type + "[" + i + "] has been deleted");
                return null;
            }

            if (objects[i].activeSelf == false)
            {
                objects[i].SetActive(true);
                return objects[i];
            }
        }

        GameObject newObject = Instantiate(type, poolHolder.transform.Find(type.name));
        objects.Add(newObject);

        return newObject;
    }
}
