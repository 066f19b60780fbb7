/*
 * Plays a pass-through for a piece crossing a door: it slides by -byDis, jumps to the seat plus
 * byDis, then slides by -byDis again onto the seat, calling back after each stage.
 */
using UnityEngine;

public class GAniMoveToDoor : GIAnimate {
	private int m_row;
	private int m_column;
	private GameObject m_gameObject;
	private Vector2 m_byDis;
	
	public GAniMoveToDoor(int row, int column, GameObject gameObject, Vector2 byDis)
	{
		m_row = row;
		m_column = column;
		m_gameObject = gameObject;
		m_byDis = byDis;
	}
	
	public void executeDoor(GameObject obj, string oncomplete1,string oncomplete2, string oncompleteEnd)
	{
		iTween tween = m_gameObject.GetComponent<iTween> ();
		if(tween != null)
		{
			GameObject.Destroy(tween);
		}
		//先move到一个相对位置,然后再move到那个地方,再放回去
		Vector3 pos = MgrGame.Instance.seats[m_row][m_column].position;
		Vector3 relaPos = new Vector3(pos.x+m_byDis.x, pos.y+m_byDis.y, pos.z);
		float time = 0.04f;
		float time2 =0.02f;
		float delay = 0f;
		
		
		iTween.MoveBy(m_gameObject,iTween.Hash("x",-m_byDis.x,"y",-m_byDis.y,"time",time,"easeType","easeOutCubic","loopType","none","oncomplete",oncomplete1,"oncompletetarget",obj));
		iTween.MoveTo(m_gameObject,iTween.Hash("position", relaPos,"time",time2,"easeType","easeOutCubic","loopType","none","delay",time+delay, "oncomplete",oncomplete2,"oncompletetarget",obj));
		// delayTime is fixed at 0.06 s (0.04 + 0.02 + 0) before time is raised to 0.08, so the
		// last slide starts as the jump ends. With byDis (0, 0.64) the piece ends exactly on the
		// seat's y.
		float delayTime = time+time2+delay*2;
		time = 0.08f;
		iTween.MoveBy(m_gameObject,iTween.Hash("x",-m_byDis.x,"y",-m_byDis.y,"time",time,"easeType","easeOutCubic","loopType","none","delay",delayTime,"oncomplete",oncompleteEnd,"oncompletetarget",obj));
	}
}
