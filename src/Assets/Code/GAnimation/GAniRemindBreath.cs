/*
 * Gives a hint pulse: the object grows to 1.2 in x and y, holds, then returns to unit scale and
 * calls back.
 */
using UnityEngine;

public class GAniRemindBreath : GIAnimate {
	private GameObject m_gameObject;
	private string m_easeType;

	public GAniRemindBreath(GameObject gameObject)
	{
		m_gameObject = gameObject;
		m_easeType = "linear";
	}

	public override void execute(GameObject obj, string oncomplete)
	{
		float time = 0.3f;
		iTween tween = m_gameObject.GetComponent<iTween> ();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}

		Vector3 scaleVec = new Vector3(1.2f, 1.2f, 1);
		iTween.ScaleTo(m_gameObject, iTween.Hash("scale", scaleVec, "time", time, "easeType", m_easeType,"loopType","none"));

		Vector3 scale = new Vector3(1, 1, 1);

		// The shrink waits 0.5 s (0.3 grow + 0.2 hold), so the whole pulse lasts 0.8 s and the
		// callback fires at its end.
		iTween.ScaleTo(m_gameObject, iTween.Hash("scale", scale, "time", time, "easeType", m_easeType,"loopType","none","delay",time + 0.2f,
		                                         	"oncomplete",oncomplete,"oncompletetarget",obj));

	}

}
