using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps a set number of inactive copies of a prefab and hands out one that is not in use.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool SharedInstance;
    public List<GameObject> pooledObjects;
    public GameObject objectToPool;
    public int amountToPool;

    private void Awake()
    {
        SharedInstance = this;
    }

    private void Start()
    {
        pooledObjects = new List<GameObject>();

        // Every copy starts inactive, waiting to be used.
        for (int i = 0; i < amountToPool; i++)
        {
            GameObject pooledObject = Instantiate(objectToPool);
            pooledObject.SetActive(false);
            pooledObjects.Add(pooledObject);
        }
    }

    // Returns null when every copy is in use.
    public GameObject GetPooledObject()
    {
        foreach (GameObject pooledObject in pooledObjects)
        {
            // A copy destroyed elsewhere (the despawn zone) is skipped.
            if (pooledObject != null && !pooledObject.activeInHierarchy)
            {
                return pooledObject;
            }
        }

        return null;
    }
}
