/*
 * Runs the level-complete panel. InitPanel reads the stage and level from UIUserDatasMgr and calls
 * showAdStatus to choose one of two layouts: BgPanel, or VideoDismissPanel/bgImage. It then works
 * out the coin and stamina reward and uses Invoke to schedule the star, coin and stamina fly
 * animations that credit those rewards. The videoOnlyRead flag set by showAdStatus decides which
 * child paths every later lookup under canvas uses. The chest button runs onWatchVideo and then
 * wathVideo, which shows a rewarded video or an interstitial; the dismiss callbacks set a 50-coin
 * bonus that updateCoinsNum adds to the saved coins.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameLogicPanel : SaDialog {
	/// <summary>
	/// Stars passed to InitPanel. Values 1 to 3 decide how many star, effect and fly icons animate,
	/// and the value is also an index into the SaConst coin tables.
	/// </summary>
	int starsCount;
	/// <summary>
	/// Level number counted across stages: Level + (Stage - 1) * 40. For example, stage 2 level 5
	/// gives 45. It is used for unlock checks and ad tokens.
	/// </summary>
	int currentLevel = 1;
	int level = 1;
	int stage = 1;
	/// <summary>
	/// Coin reward from calculateCoinNumFun, credited when initCoinsFly fires.
	/// </summary>
	int coinCount;
	/// <summary>
	/// Stamina reward: 5 on a first clear, otherwise 0. It is added to hearts by initEnergyFly.
	/// </summary>
	int strethCount;
	/// <summary>
	/// Chest bonus set by boxOpenAniamton, either 50 or 0, and added to the saved coins by
	/// updateCoinsNum.
	/// </summary>
	int audioGetCoinCount;

	/// <summary>
	/// These labels are filled when the BgPanel layout is shown (videoOnlyRead true). The ...2
	/// labels below are filled for the VideoDismissPanel layout.
	/// </summary>
	public ArtText coinCountArtT = null;
	public ArtText strethCountArtT = null;
	public ArtText currentLevelArtT = null;
	public ArtText currentStageArtT = null;

	/// <summary>
	/// Shows the chest bonus amount written by boxOpenAniamton.
	/// </summary>
	public ArtText audioGetCoinsCountArtT = null;

	public ArtText coinCountArtT2 = null;
	public ArtText strethCountArtT2 = null;
	public ArtText currentLevelArtT2 = null;
	public ArtText currentStageArtT2 = null;

	public AudioClip uiClip;

	/// <summary>
	/// Copied from videoOnlyRead in showAdStatus and cleared by onWatchVideo, so the chest ad can
	/// start at most once per panel.
	/// </summary>
	bool isVideoCanWatch = true;//r为了该用户只能观看一次

	/// <summary>
	/// True when getIsFirstPlayLevel returns 1 for this stage and level. It selects the first-clear
	/// reward and the stamina animation.
	/// </summary>
	bool isFirstPassed = false;

	public Succeed succeed;

	/// <summary>
	/// Also picks the layout root for every path lookup: true means BgPanel, false means
	/// VideoDismissPanel/bgImage. It keeps its default of true until showAdStatus runs.
	/// </summary>
	bool videoOnlyRead  = true;  //是否可以观看视频

	public static MonoBehaviour videoSender = null;

	float t;

	/// <summary>
	/// Duration of each move tween. It is also the delay of the matching scale tween, so the scale
	/// starts when the move ends.
	/// </summary>
	float delaytime = 0.3f;

	/// <summary>
	/// The panel instance found by name in InitPanel. Every Find in this class is relative to it,
	/// so InitPanel has to run before any other method here.
	/// </summary>
	GameObject canvas;

	/// <summary>
	/// Chest skeleton. updateBoxOpenStatus plays its animation "2".
	/// </summary>
	public Spine.Unity.SkeletonAnimation boxAniamton;

	/// <summary>
	/// True when the rewarded-video path was taken. On that path boxOpenAniamton credits the bonus
	/// itself; on the interstitial path ConfirmPannelCloseDelegate credits it instead.
	/// </summary>
	bool bCureentAdVideo = true;

	protected void Start()
	{
		base.Start();
		// When the config enables it, a pass interstitial is shown after a configured delay (see
		// showAd).
		if (SaGameConfig.IsFullAdWin()) {
			StartCoroutine(showAd());
		}
	}

	/// <summary>
	/// Entry point that fills and starts the panel. The order of steps matters, because
	/// showAdStatus sets the layout flag that the labels, animations and lookups below depend on.
	/// </summary>
	public void InitPanel(int starNum)
	{
		SaUIMgr.Current.PlayPoPSound();
		// Looked up by its clone name. If it is missing, the transform accesses that follow throw.
		canvas = GameObject.Find ("Canvas/LevelCompleteCountPanel(Clone)");
		// For example, stage 3 level 12 gives 12 + 2 * 40 = 92.
		currentLevel = UIUserDatasMgr.GetInstance ().Level + (UIUserDatasMgr.GetInstance ().Stage - 1) * 40;
		level = UIUserDatasMgr.GetInstance ().Level;
		stage = UIUserDatasMgr.GetInstance().Stage;
		// Must run before anything that reads videoOnlyRead.
		showAdStatus ();

		starsCount = starNum;
		// A stored value of 1 marks a level that has not been cleared yet; calculateCoinNumFun
		// then resets it to 0.
		if (UIUserDatasMgr.getIsFirstPlayLevel (stage, level) == 1)
		{
			isFirstPassed = true;
		} else {
			isFirstPassed = false;
		}

		// Saves the next in-stage level under keyLevel when another level exists.
		updateLevelStatus ();

		//解锁章节
		if (((currentLevel % GetStageData.GetStageNum ()) == 0)) {
			// Runs when currentLevel is an exact multiple of GetStageNum, meaning the last level
			// of a stage was just cleared.
			UIUserDatasMgr.setMaxStage (stage);
		}

		// Runs after isFirstPassed is set. It clears the first-play flag, so a second InitPanel
		// call for the same level would compute the repeat reward.
		calculateCoinNumFun ();

		// Only the labels of the visible layout are written.
		if(videoOnlyRead){
			coinCountArtT.text = coinCount.ToString ();
			strethCountArtT.text = strethCount.ToString ();
			currentLevelArtT.text = level.ToString ();
			currentStageArtT.text = UIUserDatasMgr.GetInstance ().Stage.ToString ();
		}else{
			coinCountArtT2.text = coinCount.ToString ();
			strethCountArtT2.text = strethCount.ToString ();
			currentLevelArtT2.text = level.ToString ();
			currentStageArtT2.text = UIUserDatasMgr.GetInstance ().Stage.ToString ();
		}

		// At 1.5 s the star coins fly into the coin image. At 2.5 s the coins are credited and
		// five icons fly to the top bar.
		if (starsCount > 0) {
			Invoke ("flyCoinAnimation", 1.5f);
			Invoke ("initCoinsFly", 2.5f);
		}

		// On a first clear the stamina follows the same 1.5 s / 2.5 s timing. Otherwise the
		// stamina fly panel is hidden, and with zero stars no coin tween will call setNextVisible,
		// so it is called here.
		if (isFirstPassed) {
			Invoke ("flyStrethAnimation", 1.5f);
			Invoke ("initEnergyFly", 2.5f);
		} else {
			if (starsCount == 0) {
				setNextVisible ();
			}
			GameObject flyStrethPanel;
			if(!videoOnlyRead){
				flyStrethPanel = canvas.transform.Find ("VideoDismissPanel/bgImage/CoinsPanel/flyStrethPanel").gameObject;
				flyStrethPanel.SetActive (false);
			}else{
				flyStrethPanel = canvas.transform.Find ("BgPanel/CoinsPanel/flyStrethPanel").gameObject;
				flyStrethPanel.SetActive (false);
			}

		}

		starPlayAnimation ();
	}

	//显示下一关按钮
	void setNextVisible(){
		// Shows the bottom bar, then exactly one of Done or Next. It runs directly from InitPanel
		// or once per finished coin tween, up to three times; repeated calls only set the same
		// active states again.
		bool isNextStageLevel = false;
		if(videoOnlyRead){
			GameObject bottomPanel = canvas.transform.Find ("BgPanel/BottomPanel").gameObject;
			if (bottomPanel) {
				bottomPanel.SetActive (true);
			}
		}else{
			GameObject bottomPanel = canvas.transform.Find ("VideoDismissPanel/bgImage/BottomPanel").gameObject;
			if (bottomPanel) {
				bottomPanel.SetActive (true);
			}
		}
		// The last level of a stage shows Done, which leads to stage select. Any other level shows
		// Next.
		if (((currentLevel % GetStageData.GetStageNum ()) == 0)) {
			isNextStageLevel = true;
		}
		if (isNextStageLevel) {
			GameObject doneButton;
			GameObject next1Button;
			if(videoOnlyRead){
				doneButton = canvas.transform.Find ("BgPanel/BottomPanel/DoneButton").gameObject;
				next1Button = canvas.transform.Find ("BgPanel/BottomPanel/NextButton").gameObject;
			}else{
				doneButton = canvas.transform.Find ("VideoDismissPanel/bgImage/BottomPanel/DoneButton").gameObject;
				next1Button = canvas.transform.Find ("VideoDismissPanel/bgImage/BottomPanel/NextButton").gameObject;
			}

			if (doneButton) {
				doneButton.SetActive (true);
			}
			if (next1Button) {
				next1Button.SetActive (false);
			}
		} else {
			GameObject done1Button;
			GameObject nextButton;
			if(videoOnlyRead){
				nextButton = canvas.transform.Find ("BgPanel/BottomPanel/NextButton").gameObject;
				done1Button = canvas.transform.Find ("BgPanel/BottomPanel/DoneButton").gameObject;
			}else{
				nextButton = canvas.transform.Find ("VideoDismissPanel/bgImage/BottomPanel/NextButton").gameObject;
				done1Button = canvas.transform.Find ("VideoDismissPanel/bgImage/BottomPanel/DoneButton").gameObject;
			}
			if (nextButton) {
				nextButton.SetActive (true);
			}
			if (done1Button) {
				done1Button.SetActive (false);
			}
		}

	}

	// Update is called once per frame
	void Update () {
		
	}

	void showAdStatus(){
		// True only when video coins are enabled in config and either a rewarded video or an
		// interstitial is ready.
		videoOnlyRead = SaGameConfig.IsVideoWinCoin() && (DDJni.IsVideoOnlyReady() || DDJni.IsInterstritialOnlyReady());

		isVideoCanWatch = videoOnlyRead;
		GameObject BgPanel = canvas.transform.Find ("BgPanel").gameObject;
		GameObject videoDismissPanel = canvas.transform.Find ("VideoDismissPanel").gameObject;
		// The string passed to setIsNowAudioReadOnlyFalse records which layout was chosen: "0" for
		// VideoDismissPanel, "1" for BgPanel.
		if(!videoOnlyRead){
			videoDismissPanel.SetActive (true);
			BgPanel.SetActive (false);
			UIUserDatasMgr.setIsNowAudioReadOnlyFalse ("0");
		}else{
			videoDismissPanel.SetActive (false);
			BgPanel.SetActive (true);
			UIUserDatasMgr.setIsNowAudioReadOnlyFalse ("1");
		}
	}

	#region  ============================   按键区域  =============================
	//首页
	public void ClosePanel() {		
		// Home button. It restores the UI music, destroys this panel, stores panel type 0 and
		// loads LevelPanel.
		SaUIMgr.Current.PlayCloseSound();
		SaUIMgr.Current.AudioChange (uiClip,null);

		Destroy(this.gameObject);
		UIUserDatasMgr.SetLevelPanelType (0);
		SceneManager.LoadScene ("LevelPanel");
	}

	/// <summary>
	/// Next button. It stores panel type 1 before loading LevelPanel, so that scene can tell this
	/// exit apart from ClosePanel.
	/// </summary>
	public void NextPanel() {	
		SaUIMgr.Current.PlayButtonSound();
		UIUserDatasMgr.SetLevelPanelType (1);
		SaUIMgr.Current.AudioChange (uiClip,null);
		SceneManager.LoadScene ("LevelPanel");
	}
		
	/// <summary>
	/// Done button shown after a stage's last level. It loads stage select.
	/// </summary>
	public void DonePanel() {		//通关界面
		SaUIMgr.Current.PlayButtonSound();
		SceneManager.LoadScene ("SelectStageScene");
	}

	/// <summary>
	/// Stores level + 1, the in-stage level rather than currentLevel, under keyLevel. For example,
	/// if the total were 120, currentLevel 120 would store nothing.
	/// </summary>
	public void updateLevelStatus(){
		if ((currentLevel + 1) <= GetStageData.GetTotalLevelNum ()) {
			int nextLevel = level + 1;
			PlayerPrefs.SetInt ("keyLevel", nextLevel);
		}
	}

	//  通关领取
	void updateCoinsNum() {
		// Adds the chest bonus to the coins stored under keyCoins and flies five icons from the
		// chest button (index 2) to the top bar.
		int coins = PlayerPrefs.GetInt ("keyCoins");
		startFlyAnimi (2);
		UIUserDatasMgr.SetCoin (coins + audioGetCoinCount, true);
	}

	void initCoinsFly() {
		// Credits the level coin reward and starts the coin fly from the coin image (index 0).
		int coins = PlayerPrefs.GetInt ("keyCoins");
		UIUserDatasMgr.SetCoin (coins + coinCount, true);
		startFlyAnimi (0);
	}

	void initEnergyFly() {
		// Adds the stamina reward to the current hearts and starts the fly from the stamina image
		// (index 1).
		startFlyAnimi (1);
		UIUserDatasMgr.SetHeart(SaGameData.ShareInstance.Hearts + strethCount,true);
	}



	/// <summary>
	/// Shared with createFlyCoin, which reads it when each delayed call fires, not when the call
	/// was scheduled. A later startFlyAnimi call therefore changes the icons still pending.
	/// </summary>
	int flyIndex;
	void startFlyAnimi(int index) {
		flyIndex = index;
		// The first icon is created at once; the others fire at 0.15, 0.30, 0.45 and 0.60 s.
		for (int i = 0; i < 5; i++) {  
			if (i > 0) {
				Invoke("createFlyCoin", 0.15f * i);
			} else {
				createFlyCoin ();
			}
		}						
	}

	/// <summary>
	/// Loads and creates one fly prefab under the root Canvas, using local placement
	/// (worldPositionStays false). It picks the start point from flyIndex and the end point from
	/// the top bar, then hands both to CoinFlyAni.
	/// </summary>
	void createFlyCoin() {

		GameObject canvasBg = GameObject.Find ("Canvas");
		string path = "UI/CoinEnergyFlyAnimCtrlPre";

		UnityEngine.Object asset = Resources.Load(path, typeof(GameObject));
		GameObject coinFlyAnimGameObj = (GameObject) GameObject.Instantiate(asset);

		coinFlyAnimGameObj.transform.SetParent(canvasBg.transform, false);

		// Default start point, kept if flyIndex is not 0, 1 or 2.
		Vector3 coinImageVector =  canvas.transform.Find ("BgPanel/CoinsPanel/CoinImage").gameObject.transform.position;
		if (flyIndex == 0) {
			if (videoOnlyRead) {
				coinImageVector = canvas.transform.Find ("BgPanel/CoinsPanel/CoinImage").gameObject.transform.position;
			} else {
				coinImageVector = canvas.transform.Find ("VideoDismissPanel/bgImage/CoinsPanel/CoinImage").gameObject.transform.position;
			}
		} else if (flyIndex == 1) {
			if (videoOnlyRead) {
				coinImageVector = canvas.transform.Find ("BgPanel/CoinsPanel/StrethImage").gameObject.transform.position;
			} else {
				coinImageVector = canvas.transform.Find ("VideoDismissPanel/bgImage/CoinsPanel/StrethImage").gameObject.transform.position;
			}
		}else if (flyIndex == 2) {
			// Index 2 always starts from the BgPanel chest button, whichever layout is active.
			coinImageVector = canvas.transform.Find ("BgPanel/MiddlePanel/ButtonPanel/Button").gameObject.transform.position;
		}
		Vector3 toCoinsImageVector = canvas.transform.Find ("commonTopUiPanel/commonBgLaout/energyBgSp/energyIcon").gameObject.transform.position;

		coinFlyAnimGameObj.transform.position = coinImageVector;

		// Index 1 targets the energy icon and uses icon 1. Every other index targets the coin icon
		// and uses icon 0.
		if (flyIndex == 1) {
			coinFlyAnimGameObj.GetComponent<CoinFlyAni> ().iconindex = 1;
			toCoinsImageVector =  canvas.transform.Find ("commonTopUiPanel/commonBgLaout/energyBgSp/energyIcon").gameObject.transform.position;
		} else {
			coinFlyAnimGameObj.GetComponent<CoinFlyAni> ().iconindex = 0;
			toCoinsImageVector =  canvas.transform.Find ("commonTopUiPanel/commonBgLaout/coinBgSp/coinIcon").gameObject.transform.position;
		}

		coinFlyAnimGameObj.GetComponent<CoinFlyAni>().SetCoinsFly(coinImageVector, toCoinsImageVector);

	}

	void calculateCoinNumFun() {
		// On a first clear, coins come from a table indexed by starsCount, so starsCount must lie
		// within the table's bounds. Levels 1 to 10 use the small table; for example, currentLevel
		// 7 with 3 stars reads starsToCoinsLevelSMTenCount[3]. Later levels use the big table.
		if (isFirstPassed) {
			if (currentLevel <= 10) {
				//小关奖励    1-10个关
				coinCount = SaConst.starsToCoinsLevelSMTenCount [starsCount];
			} else {
				//大关奖励    11-40个关
				coinCount = SaConst.starsToCoinsLevelBGTenCount [starsCount];
			}
			strethCount = 5;
			//无论几星都赠送5体力
			UIUserDatasMgr.setIsFirstPlayLevel (stage, level, 0);
		} else {
			// Repeat clears give a flat 10 coins and no stamina.
			coinCount = 10;
			strethCount = 0;
		}

	}

	/// <summary>
	/// Adds a StarMoveAnimation to the first N star images for 1 to 3 stars; any other value adds
	/// nothing. Each call adds new components, so calling it twice would stack them.
	/// </summary>
	public void starPlayAnimation() {
		GameObject startImage1;
		GameObject startImage2;
		GameObject startImage3;
		if(videoOnlyRead){
			startImage1 = canvas.transform.Find("BgPanel/StartsBgPanel/StarImage1").gameObject;
			startImage2 = canvas.transform.Find("BgPanel/StartsBgPanel/StarImage2").gameObject;
			startImage3 = canvas.transform.Find("BgPanel/StartsBgPanel/StarImage3").gameObject;
		}else{
			startImage1 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/StarImage1").gameObject;
			startImage2 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/StarImage2").gameObject;
			startImage3 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/StarImage3").gameObject;
		}

		if (starsCount == 1) {
			startImage1.AddComponent<StarMoveAnimation> ();
		}else if (starsCount == 2) {
			startImage1.AddComponent<StarMoveAnimation> ();
			startImage2.AddComponent<StarMoveAnimation> ();
		}else if (starsCount == 3) {
			startImage1.AddComponent<StarMoveAnimation> ();
			startImage2.AddComponent<StarMoveAnimation> ();
			startImage3.AddComponent<StarMoveAnimation> ();
		}else{
			return;			
		}
	}

	/// <summary>
	/// For N stars, shows N star effects, hides the unused fly coins and moves each used coin to
	/// the coin image over delaytime. Each coin then scales to 1, and when its scale finishes,
	/// onAnimationComplete runs with that coin.
	/// </summary>
	public void flyCoinAnimation() {
		GameObject BgPanel = canvas.transform.Find ("BgPanel").gameObject;
		GameObject videoDismissPanel = canvas.transform.Find ("VideoDismissPanel").gameObject;

		GameObject flyCoinsPanel;
		GameObject imgObj1;
		GameObject imgObj2;
		GameObject imgObj3;
		GameObject xx1;
		GameObject xx2;
		GameObject xx3;
		GameObject endObj;

		if(!videoOnlyRead){
			flyCoinsPanel = videoDismissPanel.transform.Find ("bgImage/CoinsPanel/flyCoinsPanel").gameObject;
			flyCoinsPanel.SetActive (true);
			endObj = videoDismissPanel.transform.Find ("bgImage/CoinsPanel/CoinImage").gameObject;
			xx1 = videoDismissPanel.transform.Find ("bgImage/StartsBgPanel/xx_jieshu1").gameObject;
			xx2 = videoDismissPanel.transform.Find ("bgImage/StartsBgPanel/xx_jieshu2").gameObject;
			xx3 = videoDismissPanel.transform.Find ("bgImage/StartsBgPanel/xx_jieshu3").gameObject;
		}else{
			flyCoinsPanel = BgPanel.transform.Find ("CoinsPanel/flyCoinsPanel").gameObject;
			flyCoinsPanel.SetActive (true);
			endObj = BgPanel.transform.Find ("CoinsPanel/CoinImage").gameObject;
			xx1 = BgPanel.transform.Find ("StartsBgPanel/xx_jieshu1").gameObject;
			xx2 = BgPanel.transform.Find ("StartsBgPanel/xx_jieshu2").gameObject;
			xx3 = BgPanel.transform.Find ("StartsBgPanel/xx_jieshu3").gameObject;
		}

		imgObj1 = flyCoinsPanel.transform.Find ("flyCoin1").gameObject;
		imgObj2 = flyCoinsPanel.transform.Find ("flyCoin2").gameObject;
		imgObj3 = flyCoinsPanel.transform.Find ("flyCoin3").gameObject;

		Vector3 imgEnd = endObj.transform.position;
		// A value of 0 starts no tween here; InitPanel only schedules this call when starsCount >
		// 0.
		if (starsCount == 1) {
			xx1.SetActive (true);

			imgObj2.SetActive (false);
			imgObj3.SetActive (false);

			iTween.MoveTo(imgObj1, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
			iTween.ScaleTo(imgObj1, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj1));

		} else if (starsCount == 2) {

			xx1.SetActive (true);
			xx2.SetActive (true);
			imgObj3.SetActive (false);

			iTween.MoveTo(imgObj1, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
			iTween.MoveTo(imgObj2, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));

			iTween.ScaleTo(imgObj1, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj1));
			iTween.ScaleTo(imgObj2, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj2));

		} else if (starsCount == 3) {

			xx1.SetActive (true);
			xx2.SetActive (true);
			xx3.SetActive (true);

			iTween.MoveTo(imgObj1, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
			iTween.MoveTo(imgObj2, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
			iTween.MoveTo(imgObj3, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));

			iTween.ScaleTo(imgObj1, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj1));
			iTween.ScaleTo(imgObj2, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj2));
			iTween.ScaleTo(imgObj3, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj3));

		}
	}

	/// <summary>
	/// Same tween scheme as flyCoinAnimation for the stamina icons, with no star effects. Zero
	/// stars animates all three icons, just like three stars.
	/// </summary>
	public void flyStrethAnimation() {
		GameObject BgPanel = canvas.transform.Find ("BgPanel").gameObject;
		GameObject videoDismissPanel = canvas.transform.Find ("VideoDismissPanel").gameObject;

		GameObject flyStrethPanel;
		GameObject imgObj1;
		GameObject imgObj2;
		GameObject imgObj3;
		GameObject endObj;

		if(!videoOnlyRead){
			flyStrethPanel = videoDismissPanel.transform.Find ("bgImage/CoinsPanel/flyStrethPanel").gameObject;
			flyStrethPanel.SetActive (true);
			endObj = videoDismissPanel.transform.Find ("bgImage/CoinsPanel/StrethImage").gameObject;
		}else{
			flyStrethPanel = BgPanel.transform.Find ("CoinsPanel/flyStrethPanel").gameObject;
			flyStrethPanel.SetActive (true);
			endObj = BgPanel.transform.Find ("CoinsPanel/StrethImage").gameObject;
		}

		imgObj1 = flyStrethPanel.transform.Find ("flyStrech1").gameObject;
		imgObj2 = flyStrethPanel.transform.Find ("flyStrech2").gameObject;
		imgObj3 = flyStrethPanel.transform.Find ("flyStrech3").gameObject;
		Vector3 imgEnd = endObj.transform.position;
		// When one of these tweens finishes, onStrethAnimationComplete only hides the icon; it
		// does not reveal the bottom buttons.
		if (starsCount == 1) {

			imgObj2.SetActive (false);
			imgObj3.SetActive (false);

			iTween.MoveTo(imgObj1, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
			iTween.ScaleTo(imgObj1, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onStrethAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj1));

		} else if (starsCount == 2) {

			imgObj3.SetActive (false);

			iTween.MoveTo(imgObj1, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
			iTween.MoveTo(imgObj2, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));

			iTween.ScaleTo(imgObj1, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onStrethAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj1));
			iTween.ScaleTo(imgObj2, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onStrethAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj2));

		} else if (starsCount == 3 || starsCount == 0) {

			iTween.MoveTo(imgObj1, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
			iTween.MoveTo(imgObj2, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
			iTween.MoveTo(imgObj3, iTween.Hash("position", imgEnd, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));

			iTween.ScaleTo(imgObj1, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onStrethAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj1));
			iTween.ScaleTo(imgObj2, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onStrethAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj2));
			iTween.ScaleTo(imgObj3, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.3, "delay", delaytime, "oncomplete", "onStrethAnimationComplete"
				, "oncompletetarget", gameObject, "oncompleteparams", imgObj3));
		}  
	}

	/// <summary>
	/// Hides the coin whose scale tween finished, then reveals the bottom buttons. The buttons
	/// therefore appear as soon as the first coin arrives.
	/// </summary>
	void onAnimationComplete(GameObject tempObj) {
		GameObject BgPanel = canvas.transform.Find ("BgPanel").gameObject;
		GameObject videoDismissPanel = canvas.transform.Find ("VideoDismissPanel").gameObject;
		GameObject flyCoinsPanel ;
		if(!videoOnlyRead){
			flyCoinsPanel = videoDismissPanel.transform.Find ("bgImage/CoinsPanel/flyCoinsPanel").gameObject;
		}else{
			flyCoinsPanel = BgPanel.transform.Find ("CoinsPanel/flyCoinsPanel").gameObject;
		}

		GameObject imgObj1;
		GameObject imgObj2;
		GameObject imgObj3;

		imgObj1 = flyCoinsPanel.transform.Find ("flyCoin1").gameObject;
		imgObj2 = flyCoinsPanel.transform.Find ("flyCoin2").gameObject;
		imgObj3 = flyCoinsPanel.transform.Find ("flyCoin3").gameObject;

		if (tempObj == imgObj1) {
			imgObj1.SetActive (false);
		} 
		if (tempObj == imgObj2) {
			imgObj2.SetActive (false);
		} 
		if (tempObj == imgObj3) {
			imgObj3.SetActive (false);
		}


		setNextVisible ();
	}

	/// <summary>
	/// Hides the stamina icon whose scale tween finished.
	/// </summary>
	void onStrethAnimationComplete(GameObject tempObj) {
		
		GameObject BgPanel = canvas.transform.Find ("BgPanel").gameObject;
		GameObject videoDismissPanel = canvas.transform.Find ("VideoDismissPanel").gameObject;
		GameObject flyStrethPanel ;
		if(!videoOnlyRead){
			flyStrethPanel = videoDismissPanel.transform.Find ("bgImage/CoinsPanel/flyStrethPanel").gameObject;
		}else{
			flyStrethPanel = BgPanel.transform.Find ("CoinsPanel/flyStrethPanel").gameObject;
		}
		GameObject imgObj1;
		GameObject imgObj2;
		GameObject imgObj3;

		imgObj1 = flyStrethPanel.transform.Find ("flyStrech1").gameObject;
		imgObj2 = flyStrethPanel.transform.Find ("flyStrech2").gameObject;
		imgObj3 = flyStrethPanel.transform.Find ("flyStrech3").gameObject;

		if (tempObj == imgObj1) {
			imgObj1.SetActive (false);
		} 
		if (tempObj == imgObj2) {
			imgObj2.SetActive (false);
		} 
		if (tempObj == imgObj3) {
			imgObj3.SetActive (false);
		}

	}

	#endregion

	void updateBoxOpenStatus() {
		Spine.AnimationState animation = boxAniamton.state;
		// Resetting the pose and clearing the tracks makes animation "2" play from its start,
		// once, on track 0.
		boxAniamton.skeleton.SetToSetupPose();
		animation.ClearTracks ();
		animation.SetAnimation (0, "2", false);

		GameObject box2 = canvas.transform.Find ("BgPanel/MiddlePanel/box2").gameObject;
		box2.SetActive (true);
	}

	#region   ads 方法
	public void onWatchVideo() {
		// The flag allows a single start per panel; later taps do nothing.
		if (isVideoCanWatch) {
			SaUIMgr.Current.PlayButtonSound();

			isVideoCanWatch = false;
			updateBoxOpenStatus ();
			wathVideo ();
		}
	}

	public void wathVideo() { 
		// Stops the Canvas music before any ad starts; videoDismiss and interstitialDismiss start
		// it again.
		GameObject canvasObj = GameObject.Find ("Canvas");
		if (canvasObj != null && canvasObj.GetComponent<AudioSource> () != null) {
			canvasObj.GetComponent<AudioSource> ().Stop ();
		}

		if (SaGameConfig.IsVideoWinCoin ()) {
			float videoProfit = SaGameConfig.GetVideoWinCoinRate ();

			// A roll below the configured rate favours video. For example, with rate 0.7 a roll of
			// 0.4 sets isproCedure to true.
			float tempProfit = UnityEngine.Random.Range (0.0f, 1.0f);

			bool isproCedure = tempProfit < videoProfit;
			// Video is shown when it is ready and either the roll favoured it or no interstitial
			// is ready. Otherwise an interstitial is used if ready. If neither is ready, a
			// not-presented event is reported for whichever type the roll favoured.
			if ((isproCedure || !DDJni.IsInterstritialOnlyReady ()) && DDJni.IsVideoOnlyReady ()) {
				bCureentAdVideo = true;
				// Subscribed just before the show request. videoDismiss unsubscribes, so each
				// showing adds exactly one handler.
				Platform.UnityMessenger.eventRewardedVideoResult += videoDismiss;
				string token = DGSta.GetToken(DGStaShowAdPoint.YellowChestVideo, currentLevel);
				SaUIMgr.ShowVideoOnly(token);

			} else if (DDJni.IsInterstritialOnlyReady()) {
				bCureentAdVideo = false;

				// Hides the chest visuals and star effects while the confirm panel is open;
				// ConfirmPannelCloseDelegate shows them again.
				GameObject boxTransitionPanel = canvas.transform.Find ("BgPanel/MiddlePanel/BoxTransitionPanel").gameObject;
				boxTransitionPanel.SetActive(false);
				GameObject box2 = canvas.transform.Find ("BgPanel/MiddlePanel/box2").gameObject;
				box2.SetActive (false);
				GameObject freeCoinImage = canvas.transform.Find ("BgPanel/MiddlePanel/FreeCoinImage").gameObject;
				freeCoinImage.SetActive(false);
				GameObject getCoinsPanel = canvas.transform.Find ("BgPanel/MiddlePanel/getCoinsPanel").gameObject;
				getCoinsPanel.SetActive (false);
				setStarLiziVisble (false);
				SaUIMgr.Current.SetConfirmPanel(4, 0, 50,ConfirmPannelCloseDelegate);
				StartCoroutine (showInterAd ());

			} else if (isproCedure) {
				DGSta.OnAdPresent (DGStaShowAdPoint.YellowChestVideo, DGStaAdType.Rewardedvideo, false);
			} else {
				DGSta.OnAdPresent (DGStaShowAdPoint.YellowChestInter, DGStaAdType.Interstitial, false);
			} 
		} else {
			// With video coins turned off, the bonus is granted directly as if a video had
			// succeeded.
			videoDismiss(true);
		}
	}


	/// <summary>
	/// Shows or hides the first N star effects, for 1 to 3 stars.
	/// </summary>
	void setStarLiziVisble(bool visble){
		GameObject BgPanel = canvas.transform.Find ("BgPanel").gameObject;
		GameObject videoDismissPanel = canvas.transform.Find ("VideoDismissPanel").gameObject;

		GameObject xx1;
		GameObject xx2;
		GameObject xx3;

		if(!videoOnlyRead){
			xx1 = videoDismissPanel.transform.Find ("bgImage/StartsBgPanel/xx_jieshu1").gameObject;
			xx2 = videoDismissPanel.transform.Find ("bgImage/StartsBgPanel/xx_jieshu2").gameObject;
			xx3 = videoDismissPanel.transform.Find ("bgImage/StartsBgPanel/xx_jieshu3").gameObject;
		}else{
			xx1 = BgPanel.transform.Find ("StartsBgPanel/xx_jieshu1").gameObject;
			xx2 = BgPanel.transform.Find ("StartsBgPanel/xx_jieshu2").gameObject;
			xx3 = BgPanel.transform.Find ("StartsBgPanel/xx_jieshu3").gameObject;
		}


		if (starsCount == 1) {
			xx1.SetActive (visble);
		} else if (starsCount == 2) {
			xx1.SetActive (visble);
			xx2.SetActive (visble);
		} else if (starsCount == 3) {
			xx1.SetActive (visble);
			xx2.SetActive (visble);
			xx3.SetActive (visble);
		}
	}

	/// <summary>
	/// Runs when the confirm panel closes on the interstitial path. It calls succeed, restores the
	/// chest visuals and star effects, and credits audioGetCoinCount through updateCoinsNum.
	/// </summary>
	void ConfirmPannelCloseDelegate()
	{
		if (succeed != null) {
			succeed ();
		}
		GameObject boxTransitionPanel = canvas.transform.Find ("BgPanel/MiddlePanel/BoxTransitionPanel").gameObject;
		boxTransitionPanel.SetActive(true);
		GameObject box2 = canvas.transform.Find ("BgPanel/MiddlePanel/box2").gameObject;
		box2.SetActive (true);

		GameObject getCoinsPanel = canvas.transform.Find ("BgPanel/MiddlePanel/getCoinsPanel").gameObject;
		getCoinsPanel.SetActive (true);
		setStarLiziVisble (true);

		updateCoinsNum ();
	}

	IEnumerator showInterAd() {
		
		// Waits the configured delay, then requests the interstitial.
		yield return new WaitForSeconds(SaS3.GetDelayFullAdWinOpenBox()); 
		string token = DGSta.GetToken(DGStaShowAdPoint.YellowChestInter, currentLevel);
		DDJni.ShowInterstritialOnly (token);
		// Called straight after the show request returns rather than from an ad-closed event; it
		// sets the 50-coin bonus.
		interstitialDismiss (string.Empty);
	}



	/// <summary>
	/// Handles the rewarded-video result and the direct call made when video coins are off. True
	/// grants 50 coins and calls succeed; false sets a bonus of 0.
	/// </summary>
	public void videoDismiss(bool result)
	{
		Platform.UnityMessenger.eventRewardedVideoResult -= videoDismiss;
		GameObject canvasObj = GameObject.Find ("Canvas");
		// Restarts the Canvas music only if it is not already playing.
		if ((canvasObj != null) && (canvasObj.GetComponent<AudioSource> () != null) && (!canvasObj.GetComponent<AudioSource> ().isPlaying)) {
			canvasObj.GetComponent<AudioSource> ().Play ();
		}

		if (result)
		{//领金币
			boxOpenAniamton (true);
			if (succeed != null) {
				succeed ();
			}
		}
		else
		{//不领金币
			boxOpenAniamton (false);
		}
	}

	void interstitialDismiss(string result)
	{
		// Restarts the panel's own AudioSource, if it has one, then sets the 50-coin bonus.
		if ((canvas != null) && (canvas.GetComponent<AudioSource> () != null) && (!canvas.GetComponent<AudioSource> ().isPlaying)) {
			canvas.GetComponent<AudioSource> ().Play ();
		}
		boxOpenAniamton (true);
	}

	public void boxOpenAniamton(bool isTrueOrFalse) {
		// Only the video path credits here and shows getCoinsPanel. On the interstitial path the
		// amount is stored for ConfirmPannelCloseDelegate to credit.
		if (isTrueOrFalse) {
			audioGetCoinsCountArtT.text =  50.ToString ();
			audioGetCoinCount = 50;
		} else {
			audioGetCoinsCountArtT.text = 0.ToString ();
			audioGetCoinCount = 0;
		}

		if (bCureentAdVideo) {
			GameObject getCoinsPanel = canvas.transform.Find ("BgPanel/MiddlePanel/getCoinsPanel").gameObject;
			getCoinsPanel.SetActive (true);
			updateCoinsNum ();
		}

		GameObject freeCoinImage = canvas.transform.Find ("BgPanel/MiddlePanel/FreeCoinImage").gameObject;
		freeCoinImage.SetActive(false);
	}

		
	#endregion
	/// <summary>
	/// Started from Start when full-screen ads are enabled. It waits the configured delay, then
	/// shows the level-pass interstitial.
	/// </summary>
	IEnumerator showAd() {
		yield return new WaitForSeconds(SaS3.GetDelayFullAdWin()); 
		string token = DGSta.GetToken(DGStaShowAdPoint.PassInter, currentLevel);
		DDJni.ShowInterstritialOnly (token);
	}
}
