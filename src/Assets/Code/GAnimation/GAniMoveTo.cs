/*
 * Moves an object onto the world position of the board seat at the given row and column, then
 * calls back.
 */
using UnityEngine;

public class GAniMoveTo : GIAnimate {
	private int m_row;
	private int m_column;
	private float m_time;
	private GameObject m_gameObject;
	
	public GAniMoveTo(int row, int column, GameObject gameObject, float time)
	{
		m_row = row;
		m_column = column;
		m_gameObject = gameObject;
		m_time = time;
		
		// The running tween is cleared when the animation is built, not when execute runs, so a
		// tween started in between is kept.
		iTween tween = m_gameObject.GetComponent<iTween> ();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}
	}

	override public void execute(GameObject obj, string oncomplete)
	{
		Vector3 pos = MgrGame.Instance.seats[m_row][m_column].position;
		iTween.MoveTo(m_gameObject,iTween.Hash("position", pos,"time",m_time,"easeType","easeInCubic","loopType","none","oncomplete",oncomplete,"oncompletetarget",obj));
	}
}
