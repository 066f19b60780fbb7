/*
 * Moves this object in local space along a cubic Bezier curve from p0[buyIndex] to p3, with both
 * middle control points up and to the left of the start. At 1.25 per second the curve parameter
 * passes 1 after about 0.8 s, and the object then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinAnimationFly : MonoBehaviour {
	private float t;
	public Vector3[] p0;
	private Vector3 p1;
	private Vector3 p2;
	public Vector3 p3;
	public int buyIndex;
	// Use this for initialization
	void Start () {
		//贝塞尔曲线
		p1 = new Vector3 (p0[buyIndex].x - 50f, p0[buyIndex].y + 50f,0f);
		p2 = new Vector3 (p0[buyIndex].x - 20f, p0[buyIndex].y + 100f,0f);
	}
	
	// Update is called once per frame
	void Update () {
		t += Time.deltaTime *1.25f;
		transform.localPosition = Utils.CalculateBezierPoint (t, p0[buyIndex], p1, p2, p3);
		if (t > 1f) {
			Object.Destroy(gameObject);
		}
	}
}
