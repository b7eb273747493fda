/*
 * Spawns prefabs by Resources path and keeps reclaimed instances inactive in a list for each path,
 * so the next spawn of that path reuses them. Each spawn and reclaim calls the object's
 * PooledBehavior hooks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns prefabs by path, reusing the instances reclaimed before (kept inactive, per path).
/// </summary>
public class PoolManager : Singleton<PoolManager>
{
    protected Dictionary<string, List<GameObject>> _pools = new Dictionary<string, List<GameObject>>();
    /// <summary>
    /// Maps each instance to the path it was loaded from. It is filled only when an instance is
    /// first made.
    /// </summary>
    protected Dictionary<GameObject, string> _paths = new Dictionary<GameObject, string>();

    public T SpawnAndAttach<T>(string prefabPath, GameObject parent, bool sendMessage = false) where T : Component
    {
        List<GameObject> pool;
        GameObject spawned;
        // A new instance is made when this path has no pool yet or its pool is empty. Reuse takes
        // the most recently reclaimed instance.
        var first = !_pools.TryGetValue(prefabPath, out pool) || pool.Count == 0;
        if (first)
        {
            spawned = (GameObject)Instantiate(Resources.Load<GameObject>(prefabPath));
            _paths[spawned] = prefabPath;
        }
        else
        {
            spawned = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }

        spawned.transform.parent = parent.transform;
        spawned.SetActive(true);
        var pooledBehaviors = spawned.GetComponents<PooledBehavior>();
        // On a fresh instance, OnFirstSpawn runs on every PooledBehavior before any OnSpawn.
        if (first)
        {
            foreach (var pooled in pooledBehaviors)
            {
                pooled.OnFirstSpawn();
            }
        }
        foreach (var pooled in pooledBehaviors)
        {
            pooled.OnSpawn();
        }

        return spawned.GetComponent<T>();
    }

    public void Reclaim(PooledBehavior pooled)
    {
        var reclaimed = pooled.gameObject;
        foreach (var pooledBehavior in reclaimed.GetComponents<PooledBehavior>())
        {
            pooledBehavior.OnReclaim();
        }
        reclaimed.SetActive(false);

        List<GameObject> pool;
        // Throws KeyNotFoundException for an object this manager never instantiated.
        var path = _paths[reclaimed];
        if (!_pools.TryGetValue(path, out pool))
        {
            pool = _pools[path] = new List<GameObject>();
        }
        pool.Add(reclaimed);
    }
}
