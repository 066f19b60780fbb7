/*
 * Scales an object to a target size while fading the alpha of its _Color to 125/255, then calls
 * back.
 */
using UnityEngine;

public class GAniScaleFadeTo : GIAnimate {
	private Vector3 m_Scale;
	private float m_time;
	private GameObject m_gameObject;
	private string m_easeType;
	
	public GAniScaleFadeTo(Vector3 scale, GameObject gameObject, float time)
	{
		m_Scale = scale;
		m_gameObject = gameObject;
		m_time = time;
		m_easeType = "easeOutCubic";
	}
	
	override public void execute(GameObject obj, string oncomplete)
	{
		iTween tween = m_gameObject.GetComponent<iTween> ();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}
		iTween.ScaleTo(m_gameObject,iTween.Hash("scale", m_Scale,"time",m_time,"easeType",m_easeType,"loopType","none"));
		// Only the fade carries the callback, but both tweens share the same time and ease, so the
		// scale has also finished when the callback fires.
		iTween.FadeTo(m_gameObject,iTween.Hash("amount", 125f / 255f, "namedcolorvalue",iTween.NamedValueColor._Color, 
		               "time",m_time,"easeType",m_easeType,"loopType","none",
		               "oncomplete",oncomplete,"oncompletetarget",obj));
	}
}
