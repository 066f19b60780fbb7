using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

using Spine.Unity;
using Spine;
using Platform;

public class GameTaskPanel : SaDialog
{
	public Sprite[] iconSprite;
	public Sprite[] toolIconSprite;

	public GameObject potionModel;

	public GameObject TaskBack;

	GameObject fades;

	public GameObject itemBack;
	public GameObject flyEnergySp;

	public GameObject titleObj;
	public ArtText stageNumText;
	public ArtText levelNumText;

	float timer = 0;
	float figerAnimationTimer=0;
	bool bStartClicked = false;

	GameObject canvas;

	public GameObject figerSp;

	public bool bInGame=false;

	public bool bBoxOpening=false;

	public GameObject baoXiangButton;

	public  GameObject modeBgObj;
	public Sprite[] modeIconSprite;
	public Sprite[] modeNameSprite;
	
	public AudioClip uiClip;


	int gameLevel= -1;

	int buyToolIndex;


	public SkeletonAnimation presentAnim;

	PotionModel pot1;

	bool bBoxOpened=false;

	bool bHaveVideo;
	
	int presentToolId;

	int promptClickNum=1;
	public GameObject promptClickObj;
	protected void Start()
	{
		base.Start();
		//关闭上限检查标记
		UIUserDatasMgr.setAdsPlayCount(0);//关闭检测广告次数标记
		UIUserDatasMgr.setBuyCount(0);
#if !CLOSE_SOUND
		SaUIMgr.Current.PlayPoPSound();
#endif
		canvas = GameObject.Find ("Canvas");
	
		RefreshButtons();

		flyEnergySp.gameObject.SetActive (false);

		UIDatasMgr.GetInstance ().ClearUsePotion ();

		stageNumText.text = UIUserDatasMgr.GetInstance ().Stage.ToString ();
		levelNumText.text = UIUserDatasMgr.GetInstance ().Level.ToString ();
		
		//位置调整
		if(UIUserDatasMgr.GetInstance().Level<10){
			Vector3 TempPos=levelNumText.transform.localPosition;
			levelNumText.transform.localPosition=new Vector3(TempPos.x-10f,TempPos.y,TempPos.z);
			
			Vector3 TempPos1=titleObj.transform.localPosition;
			titleObj.transform.localPosition=new Vector3(TempPos1.x+10,TempPos1.y,TempPos1.z);
		}
				gameLevel=UIUserDatasMgr.GetInstance().Level+(UIUserDatasMgr.GetInstance().Stage-1)*40;	

		List<Sprite> TaskPics = GetStageData.GetTaskPics (gameLevel);

		List<string> TaskName = GetStageData.GetTaskNameByStageId (gameLevel);

		List<int> TaskNeedInfo = GetStageData.GetTaskNeedNums (gameLevel);

        //根据关卡类型选择模式显示
        bool isTimeStyle = GetStageData.GetStageIsTimeStyle(gameLevel);
        if (!isTimeStyle)
        {
            modeBgObj.transform.Find("modeIcon").GetComponent<Image>().sprite = modeIconSprite[1];
            modeBgObj.transform.Find("modeName").GetComponent<Image>().sprite = modeNameSprite[1];
        }
        else
        {
            modeBgObj.transform.Find("modeIcon").GetComponent<Image>().sprite = modeIconSprite[0];
            modeBgObj.transform.Find("modeName").GetComponent<Image>().sprite = modeNameSprite[0];
        }


		for (int i = 0; i < TaskBack.transform.childCount; i++) {
			if(i < TaskName.Count){
				TaskBack.transform.GetChild(i).Find("Fruit").Find("Image").GetComponent<Image>().sprite = TaskPics[i];

					TaskBack.transform.GetChild(i).Find("Fruit").Find("Text").GetComponent<ArtText>().text = TaskNeedInfo[i].ToString();

			}else{
				TaskBack.transform.GetChild(i).gameObject.SetActive(false);//只显示当前关卡的任务种类个数，其他背景隐藏
			}
		}
		float centerX = (TaskBack.transform.GetChild (0).transform.localPosition.x + TaskBack.transform.GetChild (1).transform.localPosition.x) / 2;
		if (TaskName.Count < 2) {
			TaskBack.transform.GetChild(0).transform.localPosition = new Vector3(centerX,TaskBack.transform.GetChild(0).transform.localPosition.y,0);
		}

		initToolInfo ();
	}

	public void initToolInfo ()
	{
		UIDatasMgr.GetInstance ().GetAllPotion ();

		PotionModel pot1=UIDatasMgr.GetInstance().GetPotionById(1);

		Potion pot1Obj=itemBack.transform.GetChild(0).GetComponent("Potion") as Potion;
		pot1Obj.SetData (pot1);
		pot1Obj.id = pot1.id;

		int pot1Num = UIUserDatasMgr.GetPotionCountByName (pot1.name);
		
		if (pot1Num > 0) {//有这个道具
			itemBack.transform.GetChild (0).Find ("Panel").Find (pot1.name).Find ("Button").GetComponent<Image> ().sprite = iconSprite [0];
			itemBack.transform.GetChild (0).Find ("Panel").Find (pot1.name).Find ("Button").Find ("Text").GetComponent<ArtText> ().text = "" + pot1Num;
			pot1Obj.cellClicked = UsePotion;
		} else {//没有这个道具
			itemBack.transform.GetChild (0).Find ("Panel").Find (pot1.name).Find ("Button").GetComponent<Image> ().sprite = iconSprite [1];
			itemBack.transform.GetChild (0).Find ("Panel").Find (pot1.name).Find ("Button").Find ("Text").GetComponent<ArtText> ().text ="";
			pot1Obj.cellClicked = GoToBuyItem;
		}

		if (UIUserDatasMgr.GetInstance ().Level < 1) {
			//如果是对应type的第一关卡，不显示该道具，挡住背景显示锁
			itemBack.transform.GetChild (0).Find ("Panel").Find (pot1.name).gameObject.SetActive (false);
			itemBack.transform.GetChild (0).Find ("Lock").gameObject.SetActive (true);
		} else {
			itemBack.transform.GetChild (0).Find ("Panel").Find (pot1.name).gameObject.SetActive (true);
			//不显示锁
			itemBack.transform.GetChild (0).Find ("Lock").gameObject.SetActive (false);
		}

		PotionModel pot2=UIDatasMgr.GetInstance().GetPotionById(2);
		Potion pot2Obj=itemBack.transform.GetChild(1).GetComponent("Potion") as Potion;
		pot2Obj.SetData (pot2);
		pot2Obj.id = pot2.id;

		int pot2Num = UIUserDatasMgr.GetPotionCountByName (pot2.name);
		
		if (pot2Num > 0) {//有这个道具
			itemBack.transform.GetChild (1).Find ("Panel").Find (pot2.name).Find ("Button").GetComponent<Image> ().sprite = iconSprite [0];
			itemBack.transform.GetChild (1).Find ("Panel").Find (pot2.name).Find ("Button").Find ("Text").GetComponent<ArtText> ().text = "" + pot2Num;
			pot2Obj.cellClicked = UsePotion;
		} else {//没有这个道具
			itemBack.transform.GetChild (1).Find ("Panel").Find (pot2.name).Find ("Button").GetComponent<Image> ().sprite = iconSprite [1];
			itemBack.transform.GetChild (1).Find ("Panel").Find (pot2.name).Find ("Button").Find ("Text").GetComponent<ArtText> ().text = "";
			pot2Obj.cellClicked = GoToBuyItem;
		}


		if (UIUserDatasMgr.GetInstance ().Level < 1) {
			//如果是对应type的第一关卡，不显示该道具，挡住背景显示锁
			itemBack.transform.GetChild (1).Find ("Panel").Find (pot2.name).gameObject.SetActive (false);
			itemBack.transform.GetChild (1).Find ("Lock").gameObject.SetActive (true);
		} else {
			itemBack.transform.GetChild (1).Find ("Panel").Find (pot2.name).gameObject.SetActive (true);
			//不显示锁
			itemBack.transform.GetChild (1).Find ("Lock").gameObject.SetActive (false);
		}

		PotionModel pot3=UIDatasMgr.GetInstance().GetPotionById(3);
		Potion pot3Obj=itemBack.transform.GetChild(2).GetComponent("Potion") as Potion;
		pot3Obj.SetData (pot3);
		pot3Obj.id = pot3.id;

		int pot3Num = UIUserDatasMgr.GetPotionCountByName (pot3.name);

		if (pot3Num > 0) {//有这个道具
			itemBack.transform.GetChild (2).Find ("Panel").Find (pot3.name).Find ("Button").GetComponent<Image> ().sprite = iconSprite [0];
			itemBack.transform.GetChild (2).Find ("Panel").Find (pot3.name).Find ("Button").Find ("Text").GetComponent<ArtText> ().text = "" + pot3Num;
			pot3Obj.cellClicked = UsePotion;
		} else {//没有这个道具
			itemBack.transform.GetChild (2).Find ("Panel").Find (pot3.name).Find ("Button").GetComponent<Image> ().sprite = iconSprite [1];
			itemBack.transform.GetChild (2).Find ("Panel").Find (pot3.name).Find ("Button").Find ("Text").GetComponent<ArtText> ().text = "";
			pot3Obj.cellClicked = GoToBuyItem;
		}


		if (UIUserDatasMgr.GetInstance ().Level < 1) {
			//如果是对应type的第一关卡，不显示该道具，挡住背景显示锁
			itemBack.transform.GetChild (2).Find ("Panel").Find (pot3.name).gameObject.SetActive (false);
			itemBack.transform.GetChild (2).Find ("Lock").gameObject.SetActive (true);
		} else {
			itemBack.transform.GetChild (2).Find ("Panel").Find (pot3.name).gameObject.SetActive (true);
			//不显示锁
			itemBack.transform.GetChild (2).Find ("Lock").gameObject.SetActive (false);
		}
	
		RefreshPotion (RefreshUIType.Potions);


	}


	protected void Awake()
	{
		base.Awake ();

		RefreshPotion(RefreshUIType.Potions);
	}

	protected void OnEnable()
	{
		base.OnEnable();

	}
	protected void OnDisable()
	{
		base.OnDisable();
		
		
		if(null!=SaUIMgr.Current)
		{
		}
	}

	void Update(){
		timer += Time.deltaTime;
		figerAnimationTimer+=Time.deltaTime;
		if (figerAnimationTimer >= 2) {
			figerAnimationTimer=0;
		}
		if (!bStartClicked) {
			if(timer >= 1f){
				timer = 0;

				RefreshButtons();
			}
		} else {
			if(timer >= 2f){
				timer = 0;
			}
		}
	}

	void RefreshButtons()
	{
		if (bBoxOpened) {
			return;
		}
		bHaveVideo = SaGameConfig.IsFullAdGift () && DDJni.IsInterstritialOnlyReady ();
		baoXiangButton.SetActive (bHaveVideo);

		string  currAnination=presentAnim.state.GetCurrent(0).Animation.Name;
		
		if (bHaveVideo && currAnination != "1") {
			presentAnim.gameObject.SetActive(true);
			transform.Find("Bg/FreeToolSp").gameObject.SetActive (true);
			presentAnim.state.ClearTrack (0);
			var skelAnim = presentAnim.GetComponent<SkeletonAnimation>();
			skelAnim.skeleton.SetSlotsToSetupPose ();
			presentAnim.state.SetAnimation (0, "1", true);
			Vector3	tempPosition=itemBack.transform.localPosition;
			itemBack.transform.localPosition=new Vector3(tempPosition.x,-158,tempPosition.z);

		} else if(!bHaveVideo) {
			presentAnim.gameObject.SetActive(false);
			transform.Find("Bg/FreeToolSp").gameObject.SetActive (false);
			Vector3	tempPosition=itemBack.transform.localPosition;
			itemBack.transform.localPosition=new Vector3(tempPosition.x,-74,tempPosition.z);
		}
	}

	public void ClosePanel(){
		
		if( bStartClicked ) {
			return;
		}
#if !CLOSE_SOUND
		SaUIMgr.Current.PlayCloseSound();
#endif
		//显示宝箱按钮
		GameObject levelCompletePanel=GameObject.Find("Canvas/LevelCompleteCountPanel(Clone)");
		if(levelCompletePanel){
			GameObject boxbuttonObj=levelCompletePanel.transform.Find("BgPanel/MiddlePanel/BoxButton").gameObject;
			if(boxbuttonObj){
				boxbuttonObj.SetActive(true);
			}
		}


        //新加之后返回地图，都要Destroy
        GameObject.Destroy(gameObject);


        //从成功界面则重置输入信心，因为调用了LoadScene
        int levelpanelType = UIUserDatasMgr.GetLevelPanelType();

		if (levelpanelType == 1) {
			UIUserDatasMgr.GetInstance().Level--;
		}

        //之后判断是否返回地图
		if(levelpanelType != 0){
			UIUserDatasMgr.SetLevelPanelType (0);
			SceneManager.LoadScene ("LevelPanel");
        }

    }	

	public void onClickStart(){
		if ( bStartClicked ) { 
			return;
		}
#if !CLOSE_SOUND
		SaUIMgr.Current.PlayButtonSound();
#endif

		int hearts = SaGameData.ShareInstance.Hearts;
		if (hearts < 5) {//结束GameLoading，显示BuyEnergyPanel

			if(bHaveVideo){
				setPrensentAnimationVisble(false);
			}
			SaUIMgr.Current.SetBuyEnergyPanel(buyToolCloseDelegate);

			return;
		}	

		energyIconFly (0);

		timer=0;
		bStartClicked = true;

	}

	void CloseBuyEnergyDlgCallFun(){
	}

	public void GoToGame(){

		UIUserDatasMgr.SetHeart (SaGameData.ShareInstance.Hearts - 5,true);
		


		List<PotionModel> usePotionModels = UIDatasMgr.GetInstance ().GetUsePotion ();

		if (usePotionModels != null) {
			for(int i=0;i<usePotionModels.Count;i++){
				PlayerPrefs.SetInt( usePotionModels[i].name , PlayerPrefs.GetInt(usePotionModels[i].name)-1 );
			}
		}

		if (bBoxOpened) {
			if( presentToolId>=1 && presentToolId<=3){
				PotionModel pot=UIDatasMgr.GetInstance().GetPotionById(presentToolId);
				PlayerPrefs.SetInt( pot.name , PlayerPrefs.GetInt(pot.name)+1 );
			}
		}

		SaUIMgr.Current.AudioChange (uiClip, null);
		SceneManager.LoadScene ("LoadingScene");



	}


	void buyToolSuccessDelegate(){//玩家已购买，在关闭界面回调
		initToolInfo ();
		useNewToolAuto (buyToolIndex,true);
	}

	void buyToolCloseDelegate(){
		if (bHaveVideo) {
			setPrensentAnimationVisble(true);
		}
	}
	
	
	void setPrensentAnimationVisble(bool  Visble){
		presentAnim.gameObject.SetActive(Visble);
		if(bBoxOpened){
			transform.Find("Bg/FreeToolSp").gameObject.SetActive (false);
			GameObject box1 =transform.Find("box1").gameObject;
			box1.SetActive(Visble);
			GameObject box2 =transform.Find("box1/2").gameObject;
			box2.SetActive(Visble);
			transform.Find("guangSp").gameObject.SetActive(Visble);
			transform.Find("ToolIcon").gameObject.SetActive(Visble);
		}else{
			transform.Find("Bg/FreeToolSp").gameObject.SetActive (Visble);
		
		}
	}

	public void GoToBuyItem(int index){
#if !CLOSE_SOUND
		SaUIMgr.Current.PlayButtonSound();
#endif
		buyToolIndex=index;
		if (bHaveVideo) {
			setPrensentAnimationVisble(false);
		}
		SaUIMgr.Current.SetBuyItemPanel (index,buyToolSuccessDelegate, buyToolCloseDelegate);
	}
	public void useNewToolAuto(int index,bool buySucced)
	{

		for(int i=0;i < transform.Find("Bg").Find("ItemBack").childCount;i++)
		{
			Potion currPotion=itemBack.transform.GetChild(i).GetComponent("Potion") as Potion;
			if(currPotion.id == index)
			{
				if(!itemBack.transform.GetChild(i).Find("Bg").gameObject.activeSelf)
				{

					UIDatasMgr.GetInstance().AddPotionById(index);
					GameObject tempObj=itemBack.transform.GetChild(i).Find("Bg").gameObject;
					tempObj.SetActive(true);
                    Hashtable arg = new Hashtable();
                    arg.Add("rotation", new Vector3(0, 0, 270));
                    arg.Add("islocal", true);
                    arg.Add("time", 0.5f);
                    arg.Add("easeType", iTween.EaseType.easeInOutBack);
                    arg.Add("loopType", iTween.LoopType.pingPong);
                    iTween.RotateTo(tempObj, arg);
                }else if(!buySucced)
				{
					//已使用过道具再点击
					UIDatasMgr.GetInstance().DeletePotionByIdOne(index);
					itemBack.transform.GetChild(i).Find("Bg").gameObject.SetActive(false);


				}
			}
		}
		RefreshPotion (RefreshUIType.Potions);
	}
	
	public void UsePotion(int index){
#if !CLOSE_SOUND
		SaUIMgr.Current.PlayButtonSound();
#endif

		useNewToolAuto (index,false);
	}



	void RefreshPotion(RefreshUIType uiType)
	{
		if(uiType == RefreshUIType.Potions)
		{	

			for (int i = 0; i < itemBack.transform.childCount; i++) {

				Potion currPotion=itemBack.transform.GetChild(i).GetComponent("Potion") as Potion;

				string potionName = currPotion.itemIcon.name;

				itemBack.transform.GetChild(i).Find("Panel").Find(potionName).Find("Button").Find("Text").GetComponent<ArtText> ().text = "" + UIUserDatasMgr.GetPotionCountByName (potionName);


				if ( itemBack.transform.GetChild (i).Find ("Bg").gameObject.activeSelf ) {
					itemBack.transform.GetChild(i).Find("Panel").Find(potionName).Find("Button").GetComponent<Image>().sprite =iconSprite[2];
					itemBack.transform.GetChild(i).Find("Panel").Find(potionName).Find("Button").Find("Text").GetComponent<ArtText> ().text ="";
					currPotion.cellClicked = UsePotion;
				}else if (UIUserDatasMgr.GetPotionCountByName (potionName) > 0) {
					itemBack.transform.GetChild (i).Find ("Panel").Find (potionName).Find ("Button").GetComponent<Image> ().sprite = iconSprite [0];
					currPotion.cellClicked = UsePotion;

				}  else {
					itemBack.transform.GetChild (i).Find ("Panel").Find (potionName).Find ("Button").GetComponent<Image> ().sprite = iconSprite [1];
					itemBack.transform.GetChild (i).Find ("Panel").Find (potionName).Find ("Button").Find ("Text").GetComponent<ArtText> ().text = "";
					currPotion.cellClicked = GoToBuyItem;
				}
			}
		}
	}

	//energy图标飞
	public void energyIconFly(int iconIndex)
	{
		
		GameObject flyIcon =GameObject.Find("Canvas/GameTaskPanel(Clone)/Bg/StartButton/energyIcon").gameObject;

		if (!bInGame) {
			GameObject energyTopBgSp=GameObject.Find("Canvas/topPanel/commonTopUiPanel/commonBgLaout/energyBgSp/energyIcon").gameObject;
			flyEnergySp.transform.position = energyTopBgSp.transform.position;		
		}

		flyEnergySp.gameObject.SetActive(true);
		
		Vector3 to = flyIcon.transform.position;
		
		iTween.MoveTo(flyEnergySp.gameObject, iTween.Hash("position",to,
		                                                  "islocal", false,
		                                                  "time", 0.5f,
		                                                  "easeType",iTween.EaseType.easeInCubic,
		                                                  "loopType","none",
		                                                  "oncomplete", "energyIconMoveToTargetCallback",
		                                                  "oncompletetarget", this.gameObject));
	}
	
	void energyIconMoveToTargetCallback(){
		GoToGame ();
	}


	public void OnWatchVideoGetTool()
	{
#if !CLOSE_SOUND
		SaUIMgr.Current.PlayButtonSound();
#endif

		if (canvas != null && canvas.GetComponent<AudioSource> () != null) {
			canvas.GetComponent<AudioSource>().Stop();
		}

		if (SaGameConfig.IsFullAdGift ()) {
			if (DDJni.IsInterstritialOnlyReady()) {
				bBoxOpened=true;
				presentAnim.state.ClearTrack (0);
				var skelAnim = presentAnim.GetComponent<SkeletonAnimation>();
				skelAnim.skeleton.SetSlotsToSetupPose ();//清除掉track1的动画
				presentAnim.state.SetAnimation (0, "2", true);
				boxOpenAnimation ();//开宝箱
				if (bHaveVideo) {
					setPrensentAnimationVisble(false);//暂时不显示免费图标
				}
				SaUIMgr.Current.SetConfirmPanel(2,presentToolId,0,buyConfirmPannelCloseDelegate);
				StartCoroutine(showAd());
			} else  {
				DGSta.OnAdPresent (7, DGStaAdType.Interstitial, false);
			}
		}
	}


	void buyConfirmPannelCloseDelegate(){
		if (bHaveVideo) {
			setPrensentAnimationVisble(true);
		}
	}



	IEnumerator showAd()
	{
		yield return new WaitForSeconds(SaS3.GetDelayFullAdGift());
		UnityMessenger.eventInterstitialDismissed += videoDismiss;
		int adid = 7;
		string token = DGSta.GetToken(adid, gameLevel);
        DDJni.ShowInterstritialOnly(token);
    }

	void videoDismiss(string type)
	{
		UnityMessenger.eventInterstitialDismissed -= videoDismiss;

		if (canvas != null && canvas.GetComponent<AudioSource> () != null && !canvas.GetComponent<AudioSource> ().isPlaying) {
			canvas.GetComponent<AudioSource>().Play();
		}

	}

	public void boxOpenAnimation(){
		
		GameObject gameTaskPanelOBJ=GameObject.Find("Canvas/GameTaskPanel(Clone)");
		
		GameObject box1Obj=gameTaskPanelOBJ.transform.Find("box1").gameObject;
		transform.Find("Bg/FreeToolSp").gameObject.SetActive (false);
		box1Obj.SetActive(true);
		baoXiangButton.SetActive(false);
		box1Obj.GetComponent<SpriteRenderer>().sortingLayerName = GameObject.Find("Canvas").GetComponent<Canvas>().sortingLayerName;
		box1Obj.transform.SetAsLastSibling();
		
		openfinishCall();
	}
	
	
	public void openfinishCall(){
		GameObject gameTaskPanelOBJ=GameObject.Find("Canvas/GameTaskPanel(Clone)");
		
		bBoxOpening=true;
		int openBoxTimes = PlayerPrefs.GetInt ("keyOpenBoxGetToolTimes", 0);

		int openBoxToolIndex=getOpenBoxToolIndex (openBoxTimes);
		
		pot1=UIDatasMgr.GetInstance().GetPotionById(openBoxToolIndex);

		gameTaskPanelOBJ.transform.Find("guangSp").gameObject.SetActive(true);
		GameObject toolIconObj=gameTaskPanelOBJ.transform.Find("ToolIcon").gameObject;
		toolIconObj.SetActive(true);
		toolIconObj.GetComponent<SpriteRenderer>().sprite = toolIconSprite[pot1.id-1];


		UIDatasMgr.GetInstance().AddPotionById (openBoxToolIndex);
		presentToolId = openBoxToolIndex;
		
		GameObject zhaoObj=gameTaskPanelOBJ.transform.Find("baoXiangZheZhao/guangSp/ToolIcon").gameObject;
		zhaoObj.GetComponent<Image>().sprite = toolIconSprite[pot1.id-1];
		
		
	}
	
	void toolIconFly(GameObject toolIconObj,PotionModel pot){
		Hashtable argsDisappear = new Hashtable();
		argsDisappear.Add("delay", 1.7f);
		argsDisappear.Add("rotation", new Vector3(0, 0, 270));
		argsDisappear.Add("islocal", true);
		argsDisappear.Add("time", 0.3f);
		argsDisappear.Add("easeType", iTween.EaseType.easeInCubic);
		argsDisappear.Add("loopType", iTween.LoopType.none);
		argsDisappear.Add("oncomplete", "disapearCallback");
		argsDisappear.Add("oncompletetarget", gameObject);
		iTween.RotateTo(transform.Find("guangSp").gameObject, argsDisappear);
		iTween.ScaleTo(transform.Find("guangSp").gameObject, iTween.Hash("delay",1.7f,"scale", new Vector3(0,0,1), "time", 0.3, "easeType", iTween.EaseType.easeInCubic, "loopType", "none"));
		
		
		GameObject itemBackObj= transform.Find("Bg/ItemBack").gameObject;
		
		Vector3 targetPos =itemBackObj.transform.GetChild(pot.id-1).Find("Panel").Find(pot.name).transform.position;
		iTween.MoveTo(toolIconObj, iTween.Hash("delay",0.5f,"position",targetPos,
		                                       "islocal", false,
		                                       "time", 0.5f,
		                                       "easeType",iTween.EaseType.easeInCubic,
		                                       "loopType","none",
		                                       "oncomplete", "moveToTargetCallback",
		                                       "oncompletetarget", gameObject));
	}
	
	void disapearCallback(){
		GameObject gameTaskPanelOBJ=GameObject.Find("Canvas/GameTaskPanel(Clone)").gameObject;
		
		GameObject zhaoObj=gameTaskPanelOBJ.transform.Find("baoXiangZheZhao").gameObject;
		zhaoObj.SetActive(true);
		zhaoObj.transform.Find("guangSp").gameObject.SetActive(false);;
		
		GameObject box1Obj=gameTaskPanelOBJ.transform.Find("box1").gameObject;
		box1Obj.SetActive(false);
		GameObject box2Obj=gameTaskPanelOBJ.transform.Find("box1/2").gameObject;
		box2Obj.SetActive(false);
		transform.Find("guangSp").gameObject.SetActive(false);
		
	}
	
	void moveToTargetCallback(){
		
		GameObject toolIconObj =transform.Find("ToolIcon").gameObject;
		
		Vector3 toolIconScale=new Vector3(toolIconObj.transform.localScale.x*2,toolIconObj.transform.localScale.y*2,1);
		iTween.ScaleTo(toolIconObj, iTween.Hash("scale", toolIconScale, "time", 0.3, "easeType", iTween.EaseType.easeInCubic, "loopType", "none", "oncomplete", "onAnimationComplete", "oncompletetarget", gameObject));
		iTween.FadeTo(toolIconObj, iTween.Hash("alpha", 0, "time", 0.3, "easeType", iTween.EaseType.easeInCubic, "loopType", "none"));
		
	}
	
	void onAnimationComplete(){
        int openBoxTimes = PlayerPrefs.GetInt("keyOpenBoxGetToolTimes", 0);
        UIUserDatasMgr.SetPotionCountByName(pot1.name, UIUserDatasMgr.GetPotionCountByName(pot1.name) + 1);
        bBoxOpening=false;

		//为下次开宝箱存储次数
		PlayerPrefs.SetInt ("keyOpenBoxGetToolTimes", openBoxTimes + 1);
		//更新道具状态
		initToolInfo();
	}
	
	private int getOpenBoxToolIndex(int openTimes){
		int openToolIndex = 1;
		if (openTimes == 1) {
			openToolIndex=1;
		} else if (openTimes == 2) {
			openToolIndex=2;
		} else {

			int randomIndex=UnityEngine.Random.Range(1,101);

			if( randomIndex <= 80 ){
				openToolIndex=1;
			}else if( randomIndex > 80 && randomIndex <= 95 ){
				openToolIndex=2;
			}else{
				openToolIndex=3;
			}
		}
		return openToolIndex;
	}


	public void showPrompt(){
		bool isTimeStyle = GetStageData.GetStageIsTimeStyle(gameLevel);
		int isNeedPromptByMove=UIUserDatasMgr.getIsNeedPromptByMove ();
		int isNeedPromptByTime=UIUserDatasMgr.getIsNeedPromptByTime ();

		GameObject taskPanelObj=GameObject.Find ("GameTaskPanel(Clone)");
		GameObject titleAnimation = taskPanelObj.transform.Find ("t").gameObject;
		GameObject maskLayerObj=taskPanelObj.transform.Find ("Mask layer").gameObject;
		GameObject docAnimationObj=taskPanelObj.transform.Find ("docAnim").gameObject;
		GameObject promptAnimationObj=docAnimationObj.transform.Find("yishengAnimation").gameObject;
		GameObject timeQiPaoObj=promptAnimationObj.transform.Find("timeQiPao").gameObject;
		GameObject moveQiPaoObj=promptAnimationObj.transform.Find("moveQiPao").gameObject;
		
		GameObject zhaoObj=maskLayerObj.transform.Find("zhaozhao1").gameObject;
		
		GameObject thisTaskTitleObj=taskPanelObj.transform.Find ("t").gameObject;
		GameObject bottomButtonObj=taskPanelObj.transform.Find ("bottomButton").gameObject;
		GameObject touchStartButtonObj=taskPanelObj.transform.Find ("touchStartButton").gameObject;
		
		if(isTimeStyle){
			if(isNeedPromptByTime==1){
				bottomButtonObj.SetActive(true);//底部开始按钮为真
				promptClickObj.SetActive(true);//底部开始按钮提示
				touchStartButtonObj.SetActive(false);//开始按钮为假
				
				titleAnimation.SetActive(true);//动画提示
				
				maskLayerObj.SetActive(true);//蒙版层
				zhaoObj.SetActive(true);//动画提示洞
				
				
				docAnimationObj.SetActive (true);//医生动画
				promptAnimationObj.SetActive(true);
				
				timeQiPaoObj.SetActive(true);
				
				promptAnimationObj.GetComponent<Renderer>().sortingLayerName="element";
				promptAnimationObj.GetComponent<Renderer>().sortingOrder = 10000;
				
				UIUserDatasMgr.setIsNeedPromptByTime (0);
			}

			

			
		}
		else {
			if(isNeedPromptByMove==1){
				//隐藏开始按钮
				touchStartButtonObj.SetActive(false);
				bottomButtonObj.SetActive(true);//底部开始按钮为真
				promptClickObj.SetActive(true);//底部开始按钮提示
				
				titleAnimation.SetActive(true);//动画提示
				
				maskLayerObj.SetActive(true);//蒙版层
				zhaoObj.SetActive(true);//动画提示洞
				
				
				docAnimationObj.SetActive (true);//医生动画
				promptAnimationObj.SetActive(true);
				
				moveQiPaoObj.SetActive(true);
				
				promptAnimationObj.GetComponent<Renderer>().sortingLayerName="element";
				promptAnimationObj.GetComponent<Renderer>().sortingOrder = 10000;
				
				UIUserDatasMgr.setIsNeedPromptByMove (0);
			}

		}
		
	}
	
	public void closePrompt(){

		GameObject taskPanelObj = GameObject.Find ("GameTaskPanel(Clone)");

		GameObject touchStartButton= taskPanelObj.transform.Find ("touchStartButton").gameObject;
		
		GameObject titleAnimation = taskPanelObj.transform.Find ("t").gameObject;
		
		GameObject maskLayerObj=taskPanelObj.transform.Find ("Mask layer").gameObject;
		
		GameObject zhaoObj=maskLayerObj.transform.Find("zhaozhao1").gameObject;
		
		GameObject secondZhaoObj=maskLayerObj.transform.Find("zhaozhao2").gameObject;
		
		
		GameObject docAnimationObj=taskPanelObj.transform.Find ("docAnim").gameObject;

		promptClickNum=promptClickNum+1;
		promptClickObj.SetActive (false);
		touchStartButton.SetActive (true);
		zhaoObj.SetActive (false);
		secondZhaoObj.SetActive (true);


		docAnimationObj.SetActive (false);
		
	}
	
	public void touchStartPrompt(){

			GameObject taskPanelObj = GameObject.Find ("GameTaskPanel(Clone)");
			
			GameObject maskLayerObj=taskPanelObj.transform.Find ("Mask layer").gameObject;

			GameObject secondZhaoObj=maskLayerObj.transform.Find("zhaozhao2").gameObject;

			GameObject titleAnimation = taskPanelObj.transform.Find ("t").gameObject;

			maskLayerObj.SetActive(false);
		
			secondZhaoObj.SetActive(false);
		
			titleAnimation.SetActive (false);
			
			onClickStart ();

	}

}
