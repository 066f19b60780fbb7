/*
 * Single shared instance that plays one of three vanish sounds, then ignores further requests
 * until the chosen clip's length has passed. Calls made in that time are dropped, not queued.
 * Instance is null until Awake runs.
 */
using UnityEngine;

public class MgrVanishAudio : MonoBehaviour {
	private static MgrVanishAudio instance;
	public bool canPlayVanishAudio = true;
	public static MgrVanishAudio Instance {
		get {
			return instance;
		}
	}

	void Awake(){
		instance = this;
	}

	public void ChangeVanishAudioFlag (float time){
		Invoke ("SetVanishAudioFlag",time);
	}

	void SetVanishAudioFlag (){
		canPlayVanishAudio = true;
	}

	public void PlayVanishAudio(){
		if (canPlayVanishAudio) {
			// Integer Random.Range excludes its upper bound, so index is 41, 42 or 43.
			int index = Random.Range (41, 44);
			if (index > 43) {
				index = 43;
			} else if (index < 41) {
				index = 41;
			}
			SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[index], null, 1.0f);
			canPlayVanishAudio = false;
			float time = SaUIMgr.Current.gameSound [index].length;
			ChangeVanishAudioFlag (time);
		}
	}
}
