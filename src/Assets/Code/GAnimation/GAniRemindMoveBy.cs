/*
 * Nudges an object by an offset and back again as a hint, then calls back.
 */
using UnityEngine;

public class GAniRemindMoveBy : GIAnimate {
	private Vector3 m_Amount;
	private float m_time;
	private GameObject m_gameObject;
	private string m_easeType;
	
	public GAniRemindMoveBy(Vector3 amount, GameObject gameObject, float time)
	{
		m_Amount = amount;
		m_gameObject = gameObject;
		m_time = time;
		m_easeType = "linear";
	}
	
	override public void execute(GameObject obj, string oncomplete)
	{
		iTween tween = m_gameObject.GetComponent<iTween> ();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}
		iTween.MoveBy(m_gameObject,iTween.Hash("amount",m_Amount,"time",m_time,"easeType",m_easeType,"loopType","none"));
		Vector3 amount = m_Amount*-1;
		// Delaying by m_time starts the return when the outward move ends, and the two offsets
		// cancel. With amount (0.1, 0, 0) and time 0.2, the object is back where it began after
		// 0.4 s.
		iTween.MoveBy(m_gameObject,iTween.Hash("amount",amount,"time",m_time,"easeType",m_easeType,"loopType","none","delay",m_time,
		                                       "oncomplete",oncomplete,"oncompletetarget",obj));
	}	
}
