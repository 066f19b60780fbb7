/*
 * Pops an object up and to the right, then shrinks it away into an end position, and returns how
 * long the caller should wait.
 */
using UnityEngine;

public class GAniDwarfGet : GIAnimate {
    private Vector3 m_EndPos;
	private GameObject m_gameObject;
	private string m_easeType;
	public GAniDwarfGet(Vector3 m_EndPos, GameObject gameObject)
	{
		m_gameObject = gameObject;
        this.m_EndPos = m_EndPos;
		m_easeType = "easeOutCubic";
	}
	
	public float executeAnimation()
	{
        /**
         * 向上缩放。
         * 向右移动。
         * 缩放，移动结束。
         * 移动到目标。
         * 等待移动。
        **/
        float time = 0.2f;

        /*** 缩放 ***/
        Vector3 scaleVec = new Vector3(1.2f, 1.2f, 0);

        iTween.ScaleTo(m_gameObject, iTween.Hash("scale", scaleVec, "time", time, "easeType", m_easeType, "loopType", "none"));

        /*** 向右移动。 ***/
        iTween.MoveBy(m_gameObject, iTween.Hash("x", 0.32f, "time", time, "easeType", m_easeType, "loopType", "none"));


        /*** 缩放结束，移动到目标 ***/
        float delay = time;
        // Delaying by the first stage's 0.2 s makes the flight and the shrink to zero start when
        // the pop ends, so both run side by side from 0.2 s to 0.4 s.
        iTween.MoveTo(m_gameObject,iTween.Hash("position", m_EndPos,"time",time,"easeType",m_easeType,"loopType", "none","delay", delay));
        iTween.ScaleTo(m_gameObject, iTween.Hash("scale", Vector3.zero, "time", time, "easeType", "easeInQuint", "loopType", "none", "delay", delay));

        // 0.2 × 2 × 1.5 = 0.6 s, half again the 0.4 s the tweens take, so a caller that waits this
        // long acts after both stages are done.
        return time * 2 * 1.5f;
    }
}
