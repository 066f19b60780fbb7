/*
 * Shows the player's coin total in numText and, when a refresh carries a positive animNum, counts
 * up to the new total in steps instead of jumping. The total is read on Awake, Start and each
 * enable, and the component then listens to the UI manager's refreshUI event until it is disabled.
 * The handler is added inside a coroutine after a yield, so the subscription happens after
 * OnEnable has returned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Coin : MonoBehaviour {
		
	public ArtText numText;

	private int dynamicCoin = 0;
	private int targetCoin = 0;
	private float animTime = 0.5f;
	private int increment = 2;

	void OnEnable(){
		RefreshCoin (RefreshUIType.Coins);
		StartCoroutine (_AddRefreshCoin ());
	}
	
	IEnumerator _AddRefreshCoin( )
	{
		yield return new WaitForSeconds(0f);
		
		if(null != SaUIMgr.Current)
		{
			SaUIMgr.Current.refreshUI += RefreshCoin;
		}
	}
	
	void OnDisable(){
		if(null != SaUIMgr.Current)
		{
			SaUIMgr.Current.refreshUI -= RefreshCoin;
		}
	}
	
	void Awake () {
		RefreshCoin(RefreshUIType.Coins);
	}

	void Start () {
		RefreshCoin(RefreshUIType.Coins);
	}
	
	void RefreshCoin(RefreshUIType uiType, int animNum = 0)
	{
		if (RefreshUIType.Coins == uiType) {
			targetCoin = UIUserDatasMgr.GetInstance ().Coins;
			if (animNum > 0) {
				dynamicCoin = targetCoin-animNum;
				if(animNum>50){
					increment = Mathf.FloorToInt(animNum/50);
				} else {
					increment = 2;
				}
				// Step size and delay aim for about animTime in total and never wait more than 0.1
				// s per step. For animNum 20: increment 2, delay min(0.5*2/20, 0.1) = 0.05 s, so
				// 10 steps take 0.5 s. For animNum 100: increment 100/50 = 2, delay 0.01 s.
				float delayTime = Mathf.Min(animTime*increment/animNum, 0.1f);
				StartCoroutine(DelayAddCoin(delayTime));
			} else {
				numText.text = targetCoin.ToString();
			}
		}
	}

	IEnumerator DelayAddCoin(float delayTime)
	{
		while (dynamicCoin<targetCoin) {
			yield return new WaitForSeconds(delayTime);
			dynamicCoin = Mathf.Min(dynamicCoin+increment, targetCoin);
			numText.text = dynamicCoin.ToString();
		}
	}
}
