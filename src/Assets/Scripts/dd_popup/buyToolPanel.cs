/*
 * Offers one tool, looked up as a potion by toolIndex, in exchange for coins, or 50 free coins for
 * watching a rewarded video. A successful buy or video launches a star that flies to its target in
 * 0.5 seconds. The reward is applied in moveToTargetCallback when the flight ends, or when the
 * panel closes while the star is still flying. bPlayAnimation blocks further purchases during a
 * flight. For toolIndex above 3 the game is paused with Time.timeScale 0 until ClosePanel restores
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class buyToolPanel: SaDialog
{
	public Sprite[] iconSprite;

	public ArtText toolNeedCoinText;

	public ArtText toolNumText;

	private GameObject canvas;

	private float timer;

	public GameObject toolIconPic;

	public int toolIndex;

	public GameObject starAnimationPre;

	public GameObject watchButton;

	public GameObject buyToolButton;

	private PotionModel pot1;

	public Succeed succeed;

	public CloseCall closeCall;

	private int iconIndex;

	private bool bPlayAnimation;

	private GameObject starAnimationObj;

	/// <summary>
	/// Static, so it counts enabled panels across all instances; closeCall fires only when the last
	/// enabled panel is disabled.
	/// </summary>
	private static int panelcount = 0;

	protected void Start ()
	{
		base.Start ();
		this.starAnimationObj = null;
		this.bPlayAnimation = false;
		SaUIMgr.Current.PlayPoPSound ();
		this.canvas = GameObject.Find ("Canvas");
		UIDatasMgr.GetInstance ().GetAllPotion ();
		this.pot1 = UIDatasMgr.GetInstance ().GetPotionById (this.toolIndex);
		// toolIndex is 1-based here, so toolIndex 1 uses iconSprite[0].
		this.toolIconPic.GetComponent<Image> ().sprite = this.iconSprite [this.toolIndex - 1];
		this.toolNeedCoinText.text = pot1.price.ToString ();
		this.RefresToolInfo (RefreshUIType.Coins);
		this.RefreshButtons ();
		// With timeScale at 0, the star tween sets ignoretimescale so it can still move while the
		// game is paused.
		if (this.toolIndex > 3) {
			MgrGame.Instance.isGamePause = true;
			Time.timeScale = 0f;
		}
	}

	protected void OnEnable ()
	{
		base.OnEnable ();
		panelcount++;
	}

	protected void OnDisable ()
	{
		base.OnDisable ();
		panelcount--;
		if (closeCall != null && panelcount == 0) {
			closeCall ();
		}
	}

	private void Update ()
	{
		this.timer += Time.deltaTime;
		if (this.timer >= 1.0f) {
			this.timer = 0.0f;
			this.RefreshButtons ();
		}
	}

	private void RefreshButtons ()
	{
		Button button = watchButton.GetComponent<Button> ();
		if (button != null) {
			button.interactable = DDJni.IsVideoOnlyReady ();
		}
	}

	public void ClosePanel ()
	{
		SaUIMgr.Current.PlayCloseSound ();
		if (this.toolIndex > 3) {
			Time.timeScale = 1f;
			MgrGame.Instance.isGamePause = false;
		}
		// Closing during a flight runs the completion callback directly, so the pending reward is
		// still applied before the panel is destroyed.
		if (bPlayAnimation) {
			if (this.starAnimationObj != null) {
				moveToTargetCallback (this.starAnimationObj);
			}
		}
		UnityEngine.Object.Destroy (gameObject);
	}

	private void RefresToolInfo (RefreshUIType uiType)
	{
		int count = UIUserDatasMgr.GetPotionCountByName (pot1.name);
		if (count > 0) {
			this.toolNumText.gameObject.SetActive (true);
			// The icon shifts 36 units left to make room for the "xN" count label.
			this.toolIconPic.transform.localPosition = new Vector3 (-36, 3, 0);
			this.toolNumText.text = "x" + count.ToString ();
		} else {
			this.toolNumText.gameObject.SetActive (false);
			this.toolIconPic.transform.localPosition = new Vector3 (0, 3, 0);
		}
	}


	public void OnWatchVideo ()
	{
		SaUIMgr.Current.PlayButtonSound ();
		if (this.canvas != null && this.canvas.GetComponent<AudioSource> () != null) {
			this.canvas.GetComponent<AudioSource> ().Stop ();
		}
		if (DDJni.IsVideoOnlyReady ()) {
			Platform.UnityMessenger.eventRewardedVideoResult += new OnUnityMessengerBool (this.videoDismiss);
			SaUIMgr.ShowVideoOnly (string.Empty);
		} else {
			SaUIMgr.Current.ShowCommonPanel ("Sorry, video is not available", null, null, false);
		}
	}

	private void videoDismiss (bool type)
	{	
		Platform.UnityMessenger.eventRewardedVideoResult -= new OnUnityMessengerBool (this.videoDismiss);
		if (this.canvas != null && this.canvas.GetComponent<AudioSource> () != null && !this.canvas.GetComponent<AudioSource> ().isPlaying) {
			this.canvas.GetComponent<AudioSource> ().Play ();
		}
		if (type) {
			this.bPlayAnimation = true;
			this.starAnimationFly (0);
		}
	}

	public void onBuyTool ()
	{
		if (this.bPlayAnimation) {
			return;
		}
		SaUIMgr.Current.PlayButtonSound ();
		int mycoins = UIUserDatasMgr.GetInstance ().Coins;
		int myPrice = this.pot1.price;
		// Coins are not deducted here but in moveToTargetCallback after the flight, with the price
		// and balance read again at that point.
		if (mycoins >= myPrice) {
			this.bPlayAnimation = true;
			this.starAnimationFly (1);
		} else {
			// With too few coins, the coin-buy panel opens instead.
			SaUIMgr.Current.SetBuyCoinsScenePanel (null);
		}
	}

	public void starAnimationFly (int iconIndexTp)
	{
		this.iconIndex = iconIndexTp;
		GameObject canvasGO = GameObject.Find ("Canvas");
		// Any star still in flight is destroyed without its reward being applied, and the new one
		// replaces it.
		if (this.starAnimationObj != null) {
			UnityEngine.Object.Destroy (this.starAnimationObj);
		}
		this.starAnimationObj = UnityEngine.Object.Instantiate (this.starAnimationPre);
		this.starAnimationObj.transform.SetParent (canvasGO.transform, false);
		Vector3 targetPos = base.transform.Find ("commonTopUiPanel/commonBgLaout/coinBgSp/coinIcon").gameObject.transform.position;
		if (this.iconIndex == 0) {
			this.starAnimationObj.transform.position = this.watchButton.transform.position;
			targetPos = base.transform.Find ("commonTopUiPanel/commonBgLaout/coinBgSp/coinIcon").gameObject.transform.position;
		} else if (this.iconIndex == 1) {
			this.starAnimationObj.transform.position = this.buyToolButton.transform.position;
			targetPos = base.transform.Find ("BuyItemBg/Info/energyBg/toolIcon").gameObject.transform.position;
		}
		// iTween calls moveToTargetCallback by name on this panel's GameObject when the move ends,
		// passing the star object as the parameter.
		iTween.MoveTo (this.starAnimationObj, iTween.Hash (new object[]{
			"position",
			targetPos,
			"islocal",
			false,
			"time",
			0.5f,
			"easeType",
			iTween.EaseType.linear,
			"loopType",
			"none",
			"oncomplete",
			"moveToTargetCallback",
			"oncompleteparams",
			this.starAnimationObj,
			"oncompletetarget",
			base.gameObject,
			"ignoretimescale",
			true
		}));
	}

	private void moveToTargetCallback (GameObject target)
	{
		// Cleared before the null checks so buying is unblocked even if the star is already gone.
		this.bPlayAnimation = false;
		if (base.gameObject == null || target == null) {
			return;
		}
		UnityEngine.Object.Destroy (target);
		this.starAnimationObj = null;
		if (this.iconIndex == 0) {
			int tcoins = PlayerPrefs.GetInt ("keyCoins");
			UIUserDatasMgr.SetCoin (tcoins + 50, true);
		} else if (this.iconIndex == 1) {
			int mycoins = UIUserDatasMgr.GetInstance ().Coins;
			int myPrice = this.pot1.price;
			string name = this.pot1.name;
			// The potion count is raised by one before the price is subtracted from the current
			// balance; succeed runs only for a purchase, not for the video reward.
			UIUserDatasMgr.SetPotionCountByName (name, 1 + UIUserDatasMgr.GetPotionCountByName (name));
			UIUserDatasMgr.SetCoin (mycoins - myPrice, true);
			this.RefresToolInfo (RefreshUIType.Potions);
			if (succeed != null) {
				this.succeed ();
			}
		}
	}
}
