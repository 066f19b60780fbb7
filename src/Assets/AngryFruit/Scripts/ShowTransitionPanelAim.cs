/*
 * Briefly shows the current stage's task goals with a looping animation, then closes. It closes
 * after 3 seconds or when closeAnim is called. Closing calls the disappear callback, if one is
 * set, before destroying the object.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;

public class ShowTransitionPanelAim : SaDialog {
	
	public Disappear disappear;
	public SkeletonAnimation docAnim;
	public GameObject buttonClose;
	public GameObject TaskBack;
	private float timer;
	
	// Use this for initialization
	protected new void Start () {
		base.Start ();
		// Stages hold 40 levels each, so Stage 2 and Level 5 give id 45.
		int curStageId = UIUserDatasMgr.GetInstance().Level + (UIUserDatasMgr.GetInstance().Stage-1)*40;
		List<Sprite> pics = GetStageData.GetTaskPics(curStageId);
		List<string> names = GetStageData.GetTaskNameByStageId(curStageId);
		List<int> nums = GetStageData.GetTaskNeedNums(curStageId);
		bool isTimeStyle = GetStageData.GetStageIsTimeStyle(curStageId);
		// Stages without a time limit loop "x2", and timed stages loop "x1".
		if(!isTimeStyle){
			docAnim.state.SetAnimation(0,"x2",true);
		}else{
			docAnim.state.SetAnimation(0,"x1",true);
		}
		// One child slot per task. pics and nums need at least names.Count entries, and slots
		// beyond the task count are hidden.
		for(int i=0;i<TaskBack.transform.childCount;i++){
			if(i<names.Count){
				TaskBack.transform.GetChild(i).Find("Fruit").Find("Image").GetComponent<Image>().sprite=pics[i];
				TaskBack.transform.GetChild(i).Find("Fruit").Find("Text").GetComponent<ArtText>().text = nums[i].ToString();
			}else{
				TaskBack.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		// posX is the midpoint of the first two slots. A single task is centred there, and every
		// shown slot moves down 8 units. TaskBack must have at least two children.
		float posX = (TaskBack.transform.GetChild (0).transform.localPosition.x + TaskBack.transform.GetChild (1).transform.localPosition.x) / 2f;
		if (names.Count < 2) {
			TaskBack.transform.GetChild (0).transform.localPosition = new Vector3 (posX, TaskBack.transform.GetChild (0).transform.localPosition.y - 8f, 0f);
		} else {
			TaskBack.transform.GetChild (0).transform.localPosition = new Vector3 (TaskBack.transform.GetChild (0).transform.localPosition.x, TaskBack.transform.GetChild (0).transform.localPosition.y - 8f, 0f);
			TaskBack.transform.GetChild (1).transform.localPosition = new Vector3 (TaskBack.transform.GetChild (1).transform.localPosition.x, TaskBack.transform.GetChild (1).transform.localPosition.y - 8f, 0f);
		}
	}
	
	protected new void OnEnable(){
		base.OnEnable ();
	}
	
	// Update is called once per frame
	void Update () {
		// The timer resets before closing, and the object is destroyed anyway, so the close
		// happens once.
		timer += Time.deltaTime;
		if (timer >= 3f) {
			timer=0f;
			closePanel();
		}
	}

	public void closeAnim(){
		timer = 0f;
		closePanel ();
	}

	void closePanel(){
		if(disappear != null){
			disappear();
		}
		
		Object.Destroy(gameObject);
	}
}
