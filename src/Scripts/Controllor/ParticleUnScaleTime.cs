/*
 * Keeps the particle system moving while Time.timeScale is 0 by stepping it by hand with real
 * elapsed time.
 */
using UnityEngine;


[RequireComponent (typeof (ParticleSystem))]
public class ParticleUnScaleTime : MonoBehaviour {
	private float _timeAtLastFrame;
	private ParticleSystem _particleSystem;
	private float _deltaTime;

	public void Awake () {
		_timeAtLastFrame = Time.realtimeSinceStartup;
		_particleSystem = gameObject.GetComponent<ParticleSystem>();
	}

	public void Update()
	{
		// The real-time delta is measured every frame, even when not paused, so the first paused
		// frame advances by about one frame.
		_deltaTime = Time.realtimeSinceStartup - _timeAtLastFrame; 
		_timeAtLastFrame = Time.realtimeSinceStartup;
		if(Time.timeScale == 0)
		{
			_particleSystem.Simulate(_deltaTime, false,false);
			_particleSystem.Play();
		}
	}
}
