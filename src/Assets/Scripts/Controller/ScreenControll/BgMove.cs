using UnityEngine;

public class BgMove : MonoBehaviour {
	public GameObject[] pets;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void BgMoveUp(){
		// iTween invokes petScale by name after the 2-second move.
		iTween.MoveTo (gameObject, iTween.Hash ("y", 0, "islocal", true, "easeType", "easeInOutSine", "loopType", "none", "time", 2f,"oncomplete", "petScale"));
	}

	public void petScale(){
		for(int i=0;i<pets.Length;i++){
			// Every entry in pets must have a PetScale component.
			PetScale petScale = pets[i].GetComponent("PetScale") as PetScale;
			petScale.PetScaleUp();
		}
	}
}
