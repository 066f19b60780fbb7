/*
 * Move slides the object to local x distance over speed seconds and at the same time starts the
 * pet's animation with index and speed2. When the tween ends, iTween calls PetMove by name, which
 * passes index to the refreshPet delegate if one is set.
 */
using UnityEngine;

public class Bg1Move : MonoBehaviour {
	public float speed;
	public float speed2;
	public GameObject pet;
	public float distance;
	public float petDistance;
	public int index;
	public RefreshPet refreshPet;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Move(){
		// "oncomplete" names the method iTween calls on this object, so the string must stay equal
		// to PetMove.
		iTween.MoveTo (gameObject, iTween.Hash ("x", distance, "islocal", true, "time", speed, "easeType", "easeInOutQuad", "loopType", "none", "delay", 0, "oncomplete", "PetMove"));
		//小宠物同时移动
		PetMove petMove = pet.GetComponent<PetMove>();
		petMove.PetAni(index,speed2);
	}

	public void PetMove(){
		if(refreshPet != null){
			refreshPet(index);
		}
	}

	public delegate void RefreshPet(int index);
}
