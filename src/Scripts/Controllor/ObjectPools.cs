using System.Collections.Generic;
using UnityEngine;

// Pools of several prefabs, one per kind (score numbers, bomb effects).
public class ObjectPools : MonoBehaviour
{
    public GameObject[] prefabs;
    private List<GameObject>[] pools;

    private List<GameObject> GetPool(int kind)
    {
        // Created lazily and recreated when prefabs grows. Recreating it drops every copy pooled
        // so far.
        if (pools == null || pools.Length < prefabs.Length)
        {
            pools = new List<GameObject>[prefabs.Length];
        }
        if (pools[kind] == null)
        {
            pools[kind] = new List<GameObject>();
        }
        return pools[kind];
    }

    // A free copy of prefabs[kind], active; its PoolIndex remembers the kind.
    public GameObject GetObject(int kind)
    {
        List<GameObject> pool = GetPool(kind);
        GameObject go = null;
        // Destroyed copies compare equal to null and are discarded until a live one or none is
        // left.
        while (go == null && pool.Count > 0)
        {
            go = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
        }
        if (go == null)
        {
            go = Instantiate(prefabs[kind]);
        }
        // PoolIndex is added on first use, so copies of prefabs without it still record their
        // kind.
        PoolIndex pi = go.GetComponent<PoolIndex>();
        if (pi == null)
        {
            pi = go.AddComponent<PoolIndex>();
        }
        pi.poolIndex = kind;
        go.SetActive(true);
        return go;
    }

    // Hides the copy and keeps it for kind.
    public void PutObject(GameObject obj, int kind)
    {
        List<GameObject> pool = GetPool(kind);
        // kind must be the one the copy came from. Otherwise it lands in another kind's pool and
        // is later handed out as that prefab.
        if (obj == null || pool.Contains(obj))
        {
            return;
        }
        obj.SetActive(false);
        obj.transform.SetParent(transform, false);
        pool.Add(obj);
    }
}
