/*
 * Walks an object through a chain of board seats, one MoveTo per segment, each delayed by the sum
 * of the earlier segment times, and calls back after the last segment. Entries are (row, column)
 * pairs. Entry 0 only supplies the starting column, and the walk runs from the last entry down to
 * entry 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class GAniSeriesMoveTo : GIAnimate {
	private List<Vector2> m_PosInfo;
	private float m_time = 0;
	private GameObject m_gameObject;

	public GAniSeriesMoveTo(List<Vector2> posInfo, GameObject gameObject, float time)
	{
		m_PosInfo = posInfo;
		m_gameObject = gameObject;
		// Gives the time for one straight column move: with 5 entries and time 0.8, each segment
		// gets 0.2 s. execute reads entry 1, so at least two entries are needed.
		m_time = time/(m_PosInfo.Count-1);
	}
	
	override public void execute(GameObject obj, string oncomplete)
	{
		iTween tween = m_gameObject.GetComponent<iTween> ();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}

		Vector2 firstPos = m_PosInfo[0];
		int row = (int)firstPos.x;
		int column = (int)firstPos.y;
		float delay = 0f;
		int step = 2;
		bool canfillpos = GUtils.IsCanFillInPos(row, column);
		int secondCol = (int)m_PosInfo[1].y;
		if(canfillpos && secondCol != column)
		{
			step = 1;
		}
		step = 1;

		for(int i = m_PosInfo.Count-step; i > 0; i--)
		{
			Vector2 posIndex = m_PosInfo[i];
			int offsetRow = (int)posIndex.x;
			int offsetColumn = (int)posIndex.y;
			float time = 0f;
			// Segment time depends on the column change from the previous stop: the same column
			// uses m_time, a lower column 0.23 s, and a higher column 0.16 s.
			if(offsetColumn == column)
			{
				time = m_time;
			}
			else if(column > offsetColumn)
			{
				time = 0.23f;
			}
			else
			{
				time = 0.16f;
			}

			Transform seatInfo = MgrGame.Instance.seats[offsetRow][offsetColumn];
			// A missing seat is skipped without adding delay or updating the column. If entry 1's
			// seat is missing, no callback is sent.
			if(seatInfo != null)
			{
				Vector3 pos = seatInfo.position;
				if(i == 1)
				{
					iTween.MoveTo(m_gameObject,iTween.Hash("position", pos,"time",time,"easeType","linear","loopType","none", "delay", delay, "oncomplete", oncomplete,"oncompletetarget",obj));
				}
				else
				{
					iTween.MoveTo(m_gameObject,iTween.Hash("position", pos,"time",time,"easeType","linear","loopType","none", "delay", delay));
				}
				delay += time;
				row = offsetRow;
				column = offsetColumn;
			}
		}
	}
}
