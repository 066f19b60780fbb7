/*
 * Plays the reward sequence after a chest is opened on the task panel, and grants one potion.
 * openfinishCall does nothing unless bTaskGetToolPanel is set. Otherwise it marks the panel busy
 * through bBoxOpening, picks a potion and shows its icon. toolIconFly then starts two iTween
 * chains: the glow spins and shrinks and calls disapearCallback, while the icon flies to its slot
 * and calls moveToTargetCallback, which leads on to onAnimationComplete. Every later step reads
 * the taskPanel and pot1 fields set in openfinishCall, so openfinishCall must run first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具宝箱完成时调用
/// </summary>
public class BoxOpenFinish : MonoBehaviour {
    /// <summary>
    /// Indexed by potion id minus one, so potion id 1 uses element 0 and the array needs an entry
    /// for the highest potion id.
    /// </summary>
    public Sprite[] iconSprite;//打开宝箱获得道具图片
    GameObject taskPanel;
    public bool bTaskGetToolPanel= false;
    /// <summary>
    /// Set in openfinishCall and read again by toolIconFly's log and by onAnimationComplete when
    /// the reward is granted.
    /// </summary>
    PotionModel pot1;
    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }

    public void openfinishCall() {

        if (bTaskGetToolPanel == false) return;
        taskPanel = GameObject.Find("Canvas/GameTaskPanel(Clone)");
        GameTaskPanel gameTaskPanel = taskPanel.transform.GetComponent("GameTaskPanel") as GameTaskPanel;
        gameTaskPanel.bBoxOpening = true;
        
        Debug.Log("@@@BoxOpenFinish openfinishCall");
        // The stored count is only read here to pick the potion. onAnimationComplete increments it
        // after the animation, so the next chest sees the new value.
        int openTimes = PlayerPrefs.GetInt("keyOpenBoxGetToolTimes", 0);
        int index = getOpenBoxToolIndex(openTimes);
        pot1 = UIDatasMgr.GetInstance().GetPotionById(index);

       
        taskPanel.transform.Find("guangSp").gameObject.SetActive(true);
        GameObject toolIcon = taskPanel.transform.Find("ToolIcon").gameObject;
        toolIcon.SetActive(true);
        toolIcon.GetComponent<SpriteRenderer>().sprite = iconSprite[pot1.id-1];

        Debug.Log("@@@BoxOpenFinish openfinishCall toolIconFly");
        toolIconFly(toolIcon, pot1);

        // The overlay copy of the icon gets the same sprite. disapearCallback activates the
        // overlay but keeps this icon hidden.
        GameObject toolIconMask = taskPanel.transform.Find("baoXiangZheZhao/ToolIcon").gameObject;
        toolIconMask.GetComponent<Image>().sprite = iconSprite[pot1.id - 1];
    }


    /// <summary>
    /// Both glow tweens wait 1.2 s, then run for 0.3 s, rotating to 270 degrees and scaling to
    /// zero. Only the rotation carries oncomplete, so disapearCallback fires once. The icon move
    /// has no delay and takes 0.5 s, so it ends before the glow starts to vanish.
    /// </summary>
    void toolIconFly(GameObject toolIconObj, PotionModel pot) {


        Debug.Log("@@@BoxOpenFinish toolIconFly enter");
        Hashtable ht = new Hashtable();
        ht.Add("delay", 1.2f);
        ht.Add("rotation", new Vector3(0, 0, 270));
        ht.Add("islocal", true);
        ht.Add("time",0.3f);
        ht.Add("easeType", iTween.EaseType.linear);
        ht.Add("loopType", iTween.LoopType.none);
        ht.Add("oncomplete", "disapearCallback");
        ht.Add("oncompletetarget", this.gameObject);
       
        iTween.RotateTo(taskPanel.transform.Find("guangSp").gameObject, ht);
        iTween.ScaleTo(taskPanel.transform.Find("guangSp").gameObject,
                iTween.Hash("delay",1.2f, "scale", new Vector3(0, 0, 1), "time", 0.3, "easeType", iTween.EaseType.linear, "loopType", "none"));

        Debug.Log("@@@BoxOpenFinish toolIconFly enter 111 ");

        Debug.Log("@@@ BoxOpenFinish openfinishCall pot1.name=" +pot1.name+";pot.id="+pot.id);
        GameObject itemBack = taskPanel.transform.Find("Bg/ItemBack").gameObject;
        // The target is the child at index pot.id - 1 under Bg/ItemBack, then its Panel child,
        // then the child whose name equals the potion name; potion id 2 uses child 1.
        Vector3 potTargetPos = itemBack.transform.GetChild((pot.id - 1)).Find("Panel").Find(pot.name).transform.position;
      
        iTween.MoveTo(toolIconObj, iTween.Hash("position", potTargetPos, "islocal", false, "time", 0.5f, "easeType", iTween.EaseType.linear, "loopType", "none", "oncomplete", "moveToTargetCallback", "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// Shows the baoXiangZheZhao overlay with its glow and icon children off, and hides the chest
    /// and the task panel's own glow.
    /// </summary>
    void disapearCallback() {
        Debug.Log("baoXiangGuangAnimation disapearCallback");
        GameObject canvas = GameObject.Find("Canvas/GameTaskPanel(Clone)").gameObject;
        GameObject baoxiangGuangZheZhao= canvas.transform.Find("baoXiangZheZhao").gameObject;
        baoxiangGuangZheZhao.SetActive(true);
        //bao xiang
        baoxiangGuangZheZhao.transform.Find("guangSp").gameObject.SetActive(false);
        baoxiangGuangZheZhao.transform.Find("ToolIcon").gameObject.SetActive(false);

        GameObject baoxiang = canvas.transform.Find("baoxiang").gameObject;
        baoxiang.SetActive(false);
        GameObject goData = canvas.transform.Find("baoxiang/B_1").gameObject;
        goData.SetActive(false);

        taskPanel.transform.Find("guangSp").gameObject.SetActive(false);
    }
    void moveToTargetCallback() {
        Debug.Log("@@@BoxOpenFinish moveToTargetCallback enter");

        GameObject toolIconObj = taskPanel.transform.Find("ToolIcon").gameObject;
        // Doubles x and y of the current scale and sets z to 1. The fade to alpha 0 runs alongside
        // over the same 0.3 s, and only the scale tween calls onAnimationComplete.
        Vector3 vec = new Vector3(toolIconObj.transform.localScale.x*2, toolIconObj.transform.localScale.y*2, 1);
        iTween.ScaleTo(toolIconObj, iTween.Hash("scale", vec, "time", 0.3, "easeType", iTween.EaseType.linear, "loopType", "none", "oncomplete", "onAnimationComplete", "oncompletetarget", this.gameObject));
        iTween.FadeTo(toolIconObj, iTween.Hash("alpha", 0, "time", .3, "easeType", iTween.EaseType.linear, "loopType", "none"));

    }

    /// <summary>
    /// Grants the reward: the potion count goes up by one and bBoxOpening is cleared. The stored
    /// open count is then incremented before initToolInfo redraws the tools.
    /// </summary>
    void onAnimationComplete() {
        Debug.Log("@@@BoxOpenFinish onAnimationComplete enter");
        int openTimes = PlayerPrefs.GetInt("keyOpenBoxGetToolTimes", 0);

        int count = UIUserDatasMgr.GetPotionCountByName(pot1.name) + 1;

        UIUserDatasMgr.SetPotionCountByName(pot1.name, count);

        GameTaskPanel gameTaskPanel = taskPanel.transform.GetComponent("GameTaskPanel") as GameTaskPanel;
        gameTaskPanel.bBoxOpening = false;

        PlayerPrefs.SetInt("keyOpenBoxGetToolTimes", openTimes + 1);

        gameTaskPanel.initToolInfo();
    }

    /// <summary>
    /// 获取开宝箱获得的道具编号
    /// </summary>
    int getOpenBoxToolIndex(int openTimes) {
        // Counts 1 and 2 give potion 1 and potion 2. Any other count, including 0 on a first open,
        // rolls the int form of Random.Range(1, 100), which returns 1 to 99. 1-80 gives 1, 81-95
        // gives 2 and 96-99 gives 3, which is 80, 15 and 4 chances in 99.
        int returnIndex = 1;
        if (openTimes == 1) {
            returnIndex = 1;
        } else if (openTimes == 2) {
            returnIndex = 2;
        } else {
            int rand = UnityEngine.Random.Range(1, 100);
            if (rand <= 80) {
                returnIndex = 1;
            } else if (rand > 80 && rand <= 95) {
                returnIndex = 2;
            } else {
                returnIndex = 3;
            }
        }
        return returnIndex;
    }
}
