/*
 * Plays a two-step collect animation: the object drops by one element length, then flies to a
 * stored end position and notifies a callback target.
 */
using UnityEngine;

public class GAniBottleGet : GIAnimate {
	private Vector3 m_EndPos;
	private float m_time;
	private GameObject m_gameObject;
	private string m_easeType;
	
	public GAniBottleGet(Vector3 pos, GameObject gameObject, float time, string easeType)
	{
		m_gameObject = gameObject;
		m_EndPos = pos;
		m_time = time;
		m_easeType = easeType;
	}
	
	public void executeAnimation(GameObject obj, string oncomplete)
	{
		iTween.MoveBy(m_gameObject, iTween.Hash("y", -GData.eleLength, "time", 0.3f, "easeType", m_easeType, "loopType", "none"));
		
		// The flight waits m_time seconds rather than the 0.3 s drop time, so with m_time 0.2 it
		// starts before the drop has ended and the two tweens overlap.
		float delay = m_time;
		iTween.MoveTo(m_gameObject,iTween.Hash("position", m_EndPos,"time",m_time,"easeType",m_easeType,"loopType", "none","delay", delay, "oncomplete",oncomplete,"oncompletetarget",obj));
	}
}
