/*
 * Plays the doctor's transition animation and, when the "chuxian2" intro finishes, switches track
 * 0 to a looping "xuanhuan2". After 3 seconds it calls disappear, if set, and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class WinTransitionPanel : SaDialog {

	public Disappear disappear;
	public SkeletonAnimation docAnim;
	private float timer;

	// Use this for initialization
	protected new void Start () {
		base.Start ();
		docAnim.state.Complete += (state) => {
			doctorAnimationDone ();
		};
	}

	void doctorAnimationDone(){
		// Complete fires each time an animation finishes, including each loop, so checking the
		// name makes the switch happen only after the intro.
		string curName = docAnim.state.GetCurrent (0).Animation.Name;
		if (curName == "chuxian2") {
			docAnim.state.ClearTracks ();
			docAnim.state.SetAnimation (0, "xuanhuan2", true);
		}
	}

	protected new void OnEnable(){
		base.OnEnable ();
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer >= 3f) {
			timer=0f;
			closePanel();
		}
	}
	
	void closePanel(){
		if(disappear != null){
			disappear();
		}
		
		Object.Destroy(gameObject);
	}
}
