/*
 * Moves a piece out of its cell, jumps it beside a target seat and slides it in, firing a separate
 * callback after each of the three stages. The first direction picks the way it leaves. The second
 * picks the side it enters from: the jump lands 0.64 units back against that direction, and the
 * last slide covers those 0.64 units onto the seat.
 */
using UnityEngine;

public class GAniLeafMoveToNotRingEnd : GIAnimate {
	private int m_row;
	private int m_column;
	private GameObject m_gameObject;
	private GSeatPass m_dir1;
	private GSeatPass m_dir2;

	public GAniLeafMoveToNotRingEnd(int row, int column, GameObject gameObject, GSeatPass dir1, GSeatPass dir2)
	{
		m_row = row;
		m_column = column;
		m_gameObject = gameObject;
		m_dir1 = dir1;
		m_dir2 = dir2;
	}

	public void executeLeafMoveTo(GameObject obj, string oncomplete1,string oncomplete2, string oncompleteEnd)
	{
		// Any running tween on the object is removed first so its motion cannot mix with this
		// sequence.
		iTween tween = m_gameObject.GetComponent<iTween> ();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}
		float offsetX = 0;
		float offsetY = 0;
		float time = 0.06f;
		float time2 =0.02f;
		float delay = 0.02f;
		if (m_dir1 == GSeatPass.Up) {
			offsetY = 0.32f*2;
		} else if (m_dir1 == GSeatPass.Down) {
			offsetY = -0.32f*2;
		}
		if(m_dir1 == GSeatPass.Left) {
			offsetX = -0.32f*2;
		}else if(m_dir1 == GSeatPass.Right) {
			offsetX = 0.32f*2;
		}
		
		iTween.MoveBy(m_gameObject,iTween.Hash("x",offsetX,"y",offsetY,"time",time,"easeType","easeOutCubic","loopType","none","oncomplete",oncomplete1,"oncompletetarget",obj));
		
		offsetX = 0;
		offsetY = 0;
		
		// Signs here are the reverse of the first block: entering Up means starting below the
		// seat, so dir2 Up gives offsetY -0.64.
		if (m_dir2 == GSeatPass.Up) {
			offsetY = -0.32f*2;
		} else if (m_dir2 == GSeatPass.Down) {
			offsetY = 0.32f*2;
		}
		if(m_dir2 == GSeatPass.Left) {
			offsetX = 0.32f*2;
		}else if(m_dir2 == GSeatPass.Right) {
			offsetX = -0.32f*2;
		}
		Vector3 vec = MgrGame.Instance.seats [m_row][m_column].position;
		Vector3 newVec = new Vector3 (vec.x+offsetX,vec.y+offsetY,vec.z);
		iTween.MoveTo(m_gameObject,iTween.Hash("position", newVec,"time",time2,"easeType","easeOutCubic","loopType","none","delay",time+delay, "oncomplete",oncomplete2,"oncompletetarget",obj));
		// Timeline: stage one runs from 0 to 0.06 s, the jump starts at 0.08 s and lasts 0.02 s,
		// and the final slide runs from 0.12 s (0.06 + 0.02 + 2 × 0.02) to 0.18 s.
		float delayTime = time+time2+delay*2;
		iTween.MoveBy(m_gameObject,iTween.Hash("x",-offsetX,"y",-offsetY,"time",time,"easeType","easeOutCubic","loopType","none","delay",delayTime,"oncomplete",oncompleteEnd,"oncompletetarget",obj));
	}
	
	
	public void execute1(GameObject obj, string oncomplete1, string oncomplete)
	{
		
	}
}
