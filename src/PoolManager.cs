/*
 * Keeps reusable instances per prefab and finds the pool by key. Despawned objects are deactivated
 * and queued, and Spawn takes them in first-in, first-out order before instantiating new ones.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Instances of one prefab: spawning reuses a despawned one before making a new one.
/// </summary>
[System.Serializable]
public class PrefabPool
{
    public string key;
    public GameObject prefab;

    private Queue<GameObject> despawnedObjects = new Queue<GameObject>();

    public GameObject Spawn()
    {
        // Without arguments, the prefab asset's own position is used.
        return Spawn(prefab.transform.position, Quaternion.identity);
    }

    public GameObject Spawn(Vector3 position, Quaternion rotation)
    {
        // There is no cap: when the queue is empty, a new instance is always made.
        GameObject spawnedObject = despawnedObjects.Count > 0 ? despawnedObjects.Dequeue() : Object.Instantiate(prefab);
        spawnedObject.transform.position = position;
        spawnedObject.transform.rotation = rotation;
        spawnedObject.SetActive(true);
        return spawnedObject;
    }

    public void Despawn(GameObject spawnedObject)
    {
        spawnedObject.SetActive(false);
        despawnedObjects.Enqueue(spawnedObject);
    }
}

public class PoolManager : Singleton<PoolManager>
{
    public List<PrefabPool> prefabPools = new List<PrefabPool>();

    public Dictionary<string, PrefabPool> Pools { get; private set; }

    private void Awake()
    {
        // Pools exists only after Awake. Keys must be unique, because ToDictionary throws on a
        // duplicate.
        Pools = prefabPools.ToDictionary(x => x.key);
    }

    public PrefabPool GetPrefabPool(string key)
    {
        // An unknown key throws KeyNotFoundException.
        return Pools[key];
    }
}
