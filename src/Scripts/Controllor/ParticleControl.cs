/*
 * Restarts every particle system on this object and its children, then returns the object to
 * candyEffectPool once the longest system should have finished. isPaly must be true for
 * PlayParticle to do anything.
 */
using UnityEngine;

public class ParticleControl : MonoBehaviour {
	[HideInInspector]
	public bool isPaly;
	/// <summary>
	/// Destroys the object after the computed effect length, not at once.
	/// </summary>
	public void DestoryParticle(){
		float time = ParticleSystemLength ();
		GameObject.Destroy (gameObject, time);
	}

	//play 
	public void PlayParticle(){
		if (isPaly) {
			PalyControlParticle ();
			float playTime = ParticleSystemLength ();
			Invoke ("StopParticle",playTime);
		}
	}

	//stop
	public void StopParticle(){
		isPaly = false;
		PalyControlParticle ();
		MgrGame.Instance.candyEffectPool.PutObject (this.gameObject);
	}

	/// <summary>
	/// GetComponentsInChildren also returns the root's own system, so the loop stops and restarts
	/// the root even when it loops.
	/// </summary>
	void PalyControlParticle(){
		ParticleSystem[] particleList = transform.GetComponentsInChildren<ParticleSystem>();
		ParticleSystem particleSystem = transform.GetComponent<ParticleSystem>();
		if (particleSystem != null) {
			if(!particleSystem.main.loop){
				particleSystem.Stop();
				if (isPaly) {
					particleSystem.Play();
				}
			}
		}
		for (int i = 0; i < particleList.Length; i++) {
			ParticleSystem ps = particleList[i];
			ps.Stop ();
			if (isPaly) {
				ps.Play ();
			}
		}
	}

	/// <summary>
	/// Result is the largest duration + constant start lifetime; for example, a duration of 1 and a
	/// lifetime of 0.5 give 1.5. A non-looping root counts even with emission off. Other systems
	/// count only when emission is on. Only the constant part of startLifetime is read.
	/// </summary>
	float ParticleSystemLength(){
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
