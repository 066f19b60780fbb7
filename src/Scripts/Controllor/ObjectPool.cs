using System.Collections.Generic;
using UnityEngine;

// A pool of copies of one prefab (candies, effects, collect icons, germs).
public class ObjectPool : MonoBehaviour
{
    public GameObject prefab;
    private List<GameObject> pool = new List<GameObject>();

    // A free copy, active; a new one when the pool is empty.
    public GameObject GetObject()
    {
        // A copy destroyed while pooled compares equal to null, so it is dropped here rather than
        // returned.
        while (pool.Count > 0)
        {
            GameObject go = pool[pool.Count - 1];
            pool.RemoveAt(pool.Count - 1);
            if (go != null)
            {
                go.SetActive(true);
                return go;
            }
        }
        GameObject obj = Instantiate(prefab);
        obj.SetActive(true);
        return obj;
    }

    // Hides the copy and keeps it for the next GetObject.
    public void PutObject(GameObject obj)
    {
        // Without the Contains check, a copy put twice would later be handed to two callers.
        if (obj == null || pool.Contains(obj))
        {
            return;
        }
        obj.SetActive(false);
        obj.transform.SetParent(transform, false);
        pool.Add(obj);
    }
}
