/*
 * Keeps pools of prefab instances loaded from Resources, one list per path in spinePath, filled up
 * to the matching capacity. InitSpinePool must run before HasObject, GetObject or PutObject,
 * because pools stays null until then. Paths the current level does not use get capacity 0 and an
 * empty list. Objects handed out are no longer tracked, so DryPools destroys only those still
 * sitting in the pools.
 */
using System.Collections.Generic;
using UnityEngine;

//spine 特效对象池
public class SpinePoolMgr : MonoBehaviour {
	/// <summary>
	/// capacities and spinePath are parallel arrays indexed by pool index.
	/// </summary>
	public int[] capacities = { 20}; 
	public string[] spinePath = {  "ActionPrefab/E_bomb_4" };

	public Transform parent;
	List<GameObject>[] pools;

	/// <summary>
	/// Returns -1 for an unknown path, so callers must check before indexing a pool.
	/// </summary>
	public int GetPoolIndex(string path)
	{
		for (int i = 0; i < spinePath.Length; i++) {
			if (spinePath [i] == path)
				return i;
		}
		return -1;
	}

	bool IsLevelSpine (string path) {
		for (int i = 0; i < MgrGame.Instance.levelElementSpines.Count; i++) {
			if (MgrGame.Instance.levelElementSpines [i] == path) {
				return true;
			}
		}
		return false;
	}

	public void InitSpinePool()
	{
		pools = new List<GameObject>[capacities.Length];
		for (int j = 0; j < spinePath.Length; j++) {
			if (!IsLevelSpine (spinePath [j])) {
				// The serialized capacities array is changed in place, so the zero stays on this
				// instance.
				capacities [j] = 0;
			}
		}
		for (int i = 0; i < capacities.Length; i++) {
			pools [i] = new List<GameObject> (capacities [i]);
			if (capacities [i] > 0) {
				for (int j = 0; j < capacities [i]; j++) {
					var resource = Resources.Load (spinePath [i], typeof(GameObject));
					var obj = GameObject.Instantiate (resource) as GameObject;
					SetObjSpineStatus (obj, i, false);
					obj.SetActive (false);
					// Inactive pooled objects are parked at (1000, 1000, 0).
					obj.transform.position = new Vector3 (1000, 1000, 0);
					pools [i].Add (obj);
					RectTransform rect = obj.GetComponent<RectTransform>();
					if (rect) {
						//设置RectTransform parent时，会重置坐标信息
						rect.SetParent(parent,false);
					} else {
						obj.transform.parent = this.parent;
					}
				}
			} else {
			}
		}
	}

	void OnDestroy()
	{
		DryPools ();
	}

	/// <summary>
	/// The status argument is not read. Only objects without a ParticleControl get their
	/// GIElement.poolIndex set.
	/// </summary>
	void SetObjSpineStatus(GameObject obj, int index, bool status)
	{
		ParticleControl pcScript = obj.GetComponent <ParticleControl>();
		GIElement gScript = obj.GetComponent<GIElement>();
		if (pcScript) {
		} else {
			gScript.poolIndex = index;
		}
	}

	public bool HasObject(int index)
	{
		return pools [index].Count > 0;
	}

	public GameObject GetObject(int index)
	{
		// Objects are taken from the end of the list, so the last one returned is the first one
		// reused.
		if (pools [index].Count > 0) {
			int last = pools [index].Count - 1;
			GameObject go = pools [index] [last];
			go.SetActive (true);
			SetObjSpineStatus (go, index, true);
			pools [index].RemoveAt (last);
			return go;
		} else {
			// When the pool is empty, a fresh instance is made; it is not parented under parent.
			var resource = Resources.Load (spinePath [index], typeof(GameObject));
			var obj = GameObject.Instantiate (resource) as GameObject;
			obj.SetActive (true);
			SetObjSpineStatus (obj, index, true);
			return obj;
		}
	}

	public void PutObject (GameObject obj, int index)
	{
		obj.SetActive (false);
		RectTransform rect = obj.GetComponent<RectTransform>();
		// RectTransform objects keep their position and poolIndex. Other objects are moved to the
		// parking spot and reparented.
		if (rect) {
			//设置RectTransform parent时，会重置坐标信息
			rect.SetParent (parent, false);
		} else {
			obj.transform.position = new Vector3 (1000, 1000, 0);
			SetObjSpineStatus (obj, index, false);
			obj.transform.parent = this.parent;
		}
		pools[index].Add (obj);
	}

	public void DryPools()
	{
		if (pools != null) {
			for (int pi = 0; pi < pools.Length; pi++) {
				List<GameObject> pool = pools [pi];
				for (int i = 0, imax = pool.Count; i < imax; i++) {
					GameObject.Destroy (pool [i]);
				}
				pool.Clear ();
			}
		}
	}
}
