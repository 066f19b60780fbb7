/*
 * Moves an object to a fixed world position with a chosen ease and time, notifying a target when
 * done.
 */
using UnityEngine;

public class GAniMoveToPos : GIAnimate {
	private Vector3 m_Pos;
	private float m_time = 0;
	private GameObject m_gameObject;
	private string m_easeType;
	public GAniMoveToPos(Vector3 pos, GameObject gameObject, float time, string easeType)
	{
		m_Pos = pos;
		m_gameObject = gameObject;
		m_time = time;
		m_easeType = easeType;
	}

	override public void execute(GameObject obj, string oncomplete)
	{
		// Stopping any current tween first keeps an earlier movement from fighting this one.
		iTween tween = m_gameObject.GetComponent<iTween> ();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}
		iTween.MoveTo(m_gameObject,iTween.Hash("position", m_Pos,"time",m_time,"easeType",m_easeType,"loopType","none","oncomplete",oncomplete,"oncompletetarget",obj));
	}
}
