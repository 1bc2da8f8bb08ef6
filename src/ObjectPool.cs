/*
 * Keeps instances of one prefab, created inactive up front, and hands out whichever is inactive,
 * so objects are reused instead of created each time.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    int pooledAmount = 10;
    bool willGrow = true;

    List<GameObject> pooledObjects;
    public GameObject loadPrefab;

    public ObjectPool(GameObject prefab, Transform tras, int amount, bool grow = false)
    {
        this.loadPrefab = prefab;
        pooledAmount = amount;
        willGrow = grow;
        pooledObjects = new List<GameObject>();

        for (int i = 0; i < pooledAmount; i++)
        {
            GameObject obj = GameObject.Instantiate(loadPrefab, tras, false);
            obj.SetActive(false);
            pooledObjects.Add(obj);
        }
    }

    /// <summary>
    /// Reuse comes first: the first object that is not active in the hierarchy is switched on and
    /// returned, and tras is used only for a new instance. With grow off and every object in use,
    /// the result is null.
    /// </summary>
    public GameObject GetPooledObject(Transform tras)
    {

        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                pooledObjects[i].SetActive(true);
                return pooledObjects[i];
            }
        }
        if (willGrow)
        {
            GameObject obj = GameObject.Instantiate(loadPrefab, tras, false);
            pooledObjects.Add(obj);
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Objects are returned by deactivating them, and Reset returns all of them at once.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (pooledObjects[i].activeInHierarchy)
            {
                pooledObjects[i].SetActive(false);
            }
        }
    }
}
