/*
 * Moves the object's renderer onto the element sorting layer at order 100 when it starts.
 */
using UnityEngine;

public class SetBombRainbowEffectOrder : MonoBehaviour {

	public SetBombRainbowEffectOrder(){}

	// Use this for initialization
	void Start () {
        Renderer r = base.gameObject.GetComponent<Renderer>();
        r.sortingLayerName = "element";
        r.sortingOrder = 100;
	}
}
