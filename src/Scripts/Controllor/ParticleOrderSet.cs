/*
 * Applies the configured sorting layer and order to this object's Renderer at Start, and does
 * nothing if there is none.
 */
using UnityEngine;

public class ParticleOrderSet : MonoBehaviour {
	public string layer = "element";
	public int order = 100;
	void Start () {
		if (gameObject.GetComponent<Renderer> () != null) {
			gameObject.GetComponent<Renderer> ().sortingLayerName = layer;
			gameObject.GetComponent<Renderer> ().sortingOrder = order;
		}
	}
}
