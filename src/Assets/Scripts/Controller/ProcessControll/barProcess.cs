/*
 * Once per second, sets the fill of a bar from the heart count and the recovery countdown. It
 * treats 25 hearts as full and each heart as 5 minutes.
 */
using UnityEngine;
using UnityEngine.UI;

public class barProcess : MonoBehaviour {
	//loading背景
	[SerializeField]
	private Transform indicatorTrans;

	private int startNeedTime;

	private float timer;

	// Use this for initialization
	void Start () {
		timer = 0f;
		int heartNum=SaGameData.ShareInstance.Hearts;
		// The full span is fixed at Start, so with 22 hearts 3 are missing and startNeedTime is
		// 60*3*5 = 900 s. The fill then shrinks as hearts come back.
		int lossHeart = 25 - heartNum;
		startNeedTime = 60 * lossHeart * 5;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if (timer >= 1f) {
			//加载条的处理
			timer=0f;
			RefresProcess (RefreshUIType.Hearts);
		}
	}
	
	void RefresProcess(RefreshUIType uiType)
	{
		int heartNum=SaGameData.ShareInstance.Hearts;
		var curCd = SaRecovery.Current.GetCountDown();
		var min = Mathf.FloorToInt(curCd)/60;
		var sec = Mathf.FloorToInt(curCd)%60;
		int lossHeart = 25 - heartNum;
		int tempNum = 0;
		// Time left is the whole hearts after the current one plus the current countdown. With 3
		// missing and cd 125: tempNum = 10 + 2 = 12, curCost = 725, and the fill is 725/900, about
		// 0.81.
		if (lossHeart > 1) {
			tempNum = (lossHeart - 1) * 5 + min;
		} else if (lossHeart == 1) {
			tempNum = min;
		} else {
			tempNum = 0;
			sec = 0;
		}
		int curCost = 60 * tempNum + sec;
		// With no hearts missing at Start, startNeedTime is 0 and the fill is 0 instead of a
		// division by zero.
		indicatorTrans.GetComponent<Image>().fillAmount = startNeedTime > 0 ? curCost*1.0f/startNeedTime : 0;
	}
}
