/*
 * Flies an icon, using the sprite at iconindex, along a cubic Bezier curve in world space. Nothing
 * moves until SetCoinsFly sets the endpoints and control points and raises bFly. stopFly is
 * invoked by name 0.5 s later and destroys the object. At 2 per second the curve parameter reaches
 * 1 at that same moment, so the icon arrives just as it is removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinFlyAni : MonoBehaviour {
	public Sprite[] iconSprite;
	private float t;
	public Vector3 p0;
	private Vector3 p1;
	private Vector3 p2;
	public Vector3 p3;
	public int iconindex;
	private bool bFly;
	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Image>().sprite = iconSprite[iconindex];
	}
	
	// Update is called once per frame
	void Update () {
		if(bFly){
			t += Time.deltaTime *2f;
			transform.position = Utils.CalculateBezierPoint (t, p0, p1, p2, p3);
		}
	}

	void stopFly(){
		bFly = false;
		Object.Destroy(gameObject);
	}

	public void SetCoinsFly(Vector3 startPos,Vector3 endPos){
		p0 = startPos;
		p3 = endPos;
		

		float xDis = endPos.x - startPos.x;
		float yDis = endPos.y - startPos.y;

		float yOffset = yDis*0.25f;

		bFly = true;
		Invoke ("stopFly", 0.5f);
		// The control points bend the path according to whether the target lies right or left of
		// the start and whether it is within 1.8 units horizontally. yOffset is a quarter of the
		// vertical gap: with yDis 4, p1 sits 1 above the start and p2 sits 1 below the end. Every
		// control point gets z 0.
		if (xDis >= 0) {
			if(Mathf.Abs(xDis) < 1.8f){
				p1 = new Vector3 (p0.x + xDis + 0.5f, p0.y + 2f, 0f);
				p2 = new Vector3 (p3.x + 1.5f, p3.y - yOffset, 0f);
			}else{
				p1 = new Vector3 (p0.x - 1.5f, p0.y + yOffset, 0f);
				p2 = new Vector3 (p3.x - 2f, p3.y - yOffset, 0f);
			}
		} else {
			if(Mathf.Abs(xDis) < 1.8f){
				p1 = new Vector3 (p0.x + 2f, p0.y + yOffset, 0f);
				p2 = new Vector3 (p3.x + 1.5f, p3.y - yOffset, 0f);
			}else{
				p1 = new Vector3 (p0.x + 1.5f, p0.y + yOffset, 0f);
				p2 = new Vector3 (p3.x + 2f, p3.y - yOffset, 0f);
			}
		}
	}
}
