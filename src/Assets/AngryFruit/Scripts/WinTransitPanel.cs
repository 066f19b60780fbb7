/*
 * Win screen that grants the rewards as soon as it starts: one more star, the next level, coin
 * more coins, and rebornNO reset to 0. It spawns a language-specific spine and the selected pet's
 * win spine. It then waits for the length of the pet's win animation before calling disappear and
 * destroying itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;

public class WinTransitPanel : SaDialog {
	
	public Disappear disappear;
	public GameObject chSpine;
	public GameObject enSpine;
	public GameObject[] petSpine;
	public int coin;
	public float time;

	private GameObject spine;
	private PetModel pet;

	// Use this for initialization
	protected new void Start () {
		base.Start ();
		UIUserDatasMgr.SetStar(UIUserDatasMgr.GetInstance().Stars +1);
		UIUserDatasMgr.GetInstance().Level=UIUserDatasMgr.GetInstance().Level+1;
		UIUserDatasMgr.SetCoin(UIUserDatasMgr.GetInstance().Coins+coin, true);
		SaConst.rebornNO = 0;
		pet = UIDatasMgr.GetInstance ().GetPetDataById (UIDatasMgr.GetInstance ().GetCurSelectPet ());
		// The translation of "WinText" decides the language: "WinTextCh" spawns the Chinese spine
		// and anything else the other one.
		if (I2.Loc.LocalizationManager.GetTranslation ("WinText") == "WinTextCh") {
			GameObject spine = Instantiate (chSpine);
			spine.transform.SetParent (transform, false);
		} else {
			GameObject spine = Instantiate (enSpine);
			spine.transform.SetParent (transform, false);
		}

		// Prefabs are matched by the name "win_" plus the pet name. The spine field used below is
		// set only here, so the current pet needs a matching prefab.
		for (int i=0; i<petSpine.Length; i++) {
			if (petSpine [i].name == "win_" + pet.petName) {
				spine = Instantiate (petSpine [i]);
				spine.transform.SetParent (transform, false);
			}
		}
		// The wait equals the duration of the animation "animation_win_" plus the pet name in that
		// prefab's skeleton data.
		time = spine.GetComponent<SkeletonAnimation> ().skeleton.data.FindAnimation ("animation_win_" + pet.petName).duration;
		StartCoroutine (WaitWinTime());
	}
	
	protected new void OnEnable(){
		base.OnEnable ();
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator WaitWinTime(){
		yield return new WaitForSeconds(time);
		if(disappear != null){
			disappear();
		}
		Object.Destroy(gameObject);
	}
}
