/*
 * Test scene script that spawns effect prefabs under itself from UI button handlers and slides
 * itself to a fixed point on start.
 */
using UnityEngine;

public class TestEffect : MonoBehaviour {

	public GameObject elementP;
	public GameObject bombP;
	public GameObject crossBombP;
	public GameObject lineP;
	public GameObject tailP;

	public Texture[] materialX;
	public Texture[] materialD;
	
	// Use this for initialization
	void Start () {
        iTween.MoveTo(gameObject,iTween.Hash("position", new Vector3(2.34f, 2.86f, 0),"time",2f,"easeType","easeInCubic","loopType","none"));

	}
	
	/// <summary>
	/// The clone is placed at the world origin before parenting. Setting parent keeps the world
	/// position by default, so the clone stays at the origin.
	/// </summary>
	GameObject CreateGameObject(GameObject objectP) {
		GameObject obj = Instantiate(objectP);
		obj.transform.position = Vector3.zero;
		obj.transform.parent = transform;
		return obj;
	}

	public void onClickTestElemenDisappear() {
		GameObject obj = CreateGameObject(elementP);
		Transform effTran = obj.transform.Find ("bomb_candy");
		
		// Random.Range with ints excludes the upper bound, so typeIndex is 0 to 5 and both texture
		// arrays need at least six entries.
		int typeIndex = Random.Range(0,6);
		for(int i = 0; i < effTran.childCount; ++i) {
			GameObject child = effTran.GetChild (i).gameObject;
			// Only children named exactly E_bomb_candy_D or E_bomb_candy_X are retextured, and
			// both use the same random type.
			if (child.name == "E_bomb_candy_D") {
				child.GetComponent<Renderer>().material.mainTexture = materialD[typeIndex];
			}
			if (child.name == "E_bomb_candy_X") {
				child.GetComponent<Renderer>().material.mainTexture = materialX[typeIndex];
			}
		}
		
	}
	
	public void onClickTestBomb() {
		GameObject obj = CreateGameObject(bombP);
	}
	
	public void onClickTestBombLine() {
	}
	
	public void onClickTestCrossBomb() {
		GameObject obj = CreateGameObject(crossBombP);
	}
	
	public void onClickTestTailEffect() {
		GameObject obj = CreateGameObject(tailP);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
