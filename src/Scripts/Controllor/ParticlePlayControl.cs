/*
 * Once InitParticlePlay is called, waits for the longest particle lifetime, then deactivates the
 * object and clears its slot in MrgGameTask's collectActive.
 */
using UnityEngine;

public class ParticlePlayControl : MonoBehaviour {
	/// <summary>
	/// Must be a valid index into collectActive.
	/// </summary>
	public int index;
	public void InitParticlePlay(){
		float timeLife = ParticleSystemLifeTime ();
		Invoke ("EndParticleProcess", timeLife);
	}

	void EndParticleProcess(){
		gameObject.SetActive(false);
		MrgGameTask.Instance.collectActive [index] = false;
	}

	/// <summary>
	/// Largest duration + constant start lifetime over the root (if not looping) and every child
	/// with emission on; 0 if none qualify.
	/// </summary>
	float ParticleSystemLifeTime(){
		ParticleSystem[] particleList = transform.GetComponentsInChildren<ParticleSystem>();
		float length = 0f;
		ParticleSystem particleSystem = transform.GetComponent<ParticleSystem>();
		if (particleSystem != null) {
			if(!particleSystem.main.loop){
				length = particleSystem.main.duration + particleSystem.main.startLifetime.constant;
			}
		}
		for (int i = 0; i < particleList.Length; i++) {
			ParticleSystem ps = particleList[i];
			if (ps.emission.enabled) {
				float duration = ps.main.duration + ps.main.startLifetime.constant;
				if (duration > length) {
					length = duration;
				}
			}
		}
		return length;
	}
}
