/*
 * Runs one tutorial dialog step over the board. It fits itself to the screen shape, shows
 * localised text chosen by tutorial index and MgrGame.tutorialTimes, plays the doctor's Spine loop
 * and the banner animation, and can build four dark panels around a highlighted rectangle.
 * Highlighted elements, seats and the dragon-horse piece are raised above the dim layer by
 * GData.orderAdd. DestoryTutorial lowers them again, destroys the dialog, advances tutorialTimes
 * and, after the last step, saves completion to PlayerPrefs. The close button ignores clicks until
 * SetTutorialCanTouch's 0.3 s delay has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using Spine.Unity;


public class GameTutorial : SaDialog {

    [HideInInspector]
    public List<List<GIElement>> highLists = new List<List<GIElement>>();

    public GameObject tutorialText;
    public Font enFont;
    public GameObject IconBg;
	public GameObject prefabSemiBlackT;
	public GameObject prefabSemiBlackB;
	public GameObject prefabSemiBlackL;
	public GameObject prefabSemiBlackR;
	public GameObject prefabSemiBlacks;
    public GameObject textBgObj;
    public GameObject doctorObj;
    [HideInInspector]
    public GameObject fingerObj;
    public GameObject button;
    public Sprite[] tutorialSprite;
    private SkeletonAnimation doctorAnim;
    [HideInInspector]
    public GDwarf drgonHorse;
    [HideInInspector]
    public int drgonHorseRow = -1;
    [HideInInspector]
    public int drgonHorseColumn = -1;
    [HideInInspector]
    public bool canTouch;
    [HideInInspector]
    public List<Transform> highSeats = new List<Transform>();
    [HideInInspector]
    public GameObject uiPanel;
    [HideInInspector]
    public GameObject spadeSpr;
    [HideInInspector]
    public Animator animator;

    void Awake()
    {
        doctorAnim = doctorObj.GetComponent<SkeletonAnimation>();
        animator = textBgObj.GetComponent<Animator>();
    }

    void SetTutorialScale()
    {
        float scale = 1;
        // Height-to-width ratio. Below 1.77 (for example 4:3, about 1.33) the dialog shrinks to
        // 0.85. Above 1.78 (for example 19.5:9, about 2.17) the scale stays 1 and the doctor moves
        // to y = -673. A 16:9 screen (1.777…) changes neither.
        float screen = Screen.height / (float)Screen.width;
        if (screen < 1.77f)
        {
            scale = 0.85f;
        }
        else if (screen > 1.78f)
        {  
            doctorObj.transform.localPosition = new Vector3(doctorObj.transform.localPosition.x, -673f,
                doctorObj.transform.localPosition.z);
        }

        transform.localScale = new Vector3(scale, scale, 1);
    }
    public void InitTutorial(int tutorialIndex, string animation)
    {
        SetTutorialScale();
        int times = MgrGame.Instance.tutorialTimes;
        if (Application.systemLanguage != SystemLanguage.Chinese)
        {
            tutorialText.GetComponent<Text>().font = enFont;
        }

        // Index 3 on its second step (times 1) gives the key tutorial_3_1.
        string key = "tutorial_" + tutorialIndex + "_" + times;
        tutorialText.GetComponent<Text>().text = I2.Loc.LocalizationManager.GetTranslation(key, true, 0, true, false);
        // Time-counter levels loop the doctor's YD2 animation; all other levels loop YD1.
        if (MrgGameTask.Instance.isTimeCounter)
        {
            doctorAnim.state.SetAnimation(0, "YD2", true);
        }
        else
        {
            doctorAnim.state.SetAnimation(0, "YD1", true);
        }
        doctorAnim.loop = true;
        bool isBigTutorial = GUtils.IsUseBigTutorialBanner();
        // The banner icon is replaced only for the big banner; GUtils picks the sprite index.
        if (isBigTutorial)
        {
            int tutorialIcon = GUtils.TutorialImgIndex();
            IconBg.GetComponent<Image>().sprite = tutorialSprite[tutorialIcon]; 
         
        }
        animator.Play(animation);
       

    }

    public void SetTutorialCanTouch()
    {
        Invoke("SetCanTouch", 0.3f);
    }

    void SetCanTouch()
    {
        canTouch = true;
    }

    /// <summary>
    /// Runs 0.03 s later through Invoke. It raises the dwarf found at
    /// drgonHorseRow/drgonHorseColumn and stores it in drgonHorse so that DestoryTutorial can lower
    /// it again.
    /// </summary>
    public void DragonHorseProcess()
    {
        Invoke("DragonHorseOrderAdd", 0.03f);
    }

    void DragonHorseOrderAdd()
    {
        GDwarf g = GUtils.DwarfTutorial(drgonHorseRow, drgonHorseColumn);
        if (g != null)
        {
            g.GetComponent<Renderer>().sortingOrder += GData.orderAdd;
            drgonHorse = g;
        }
    }

    void DoorTransTurorialRecover()
    {
        // Only level 61 raises the teleport doors, so only there are both ends of each door
        // lowered again.
        if(GGlobeVarible.Instance.levelIndex == 61)
        {
            GameObject door = GameObject.Find("door");
            if (door)
            {
                for (int i = 0; i < door.transform.childCount; i++)
                {
                    Transform doorTr = door.transform.GetChild(i);
                    Transform toDoor = doorTr.GetComponent<GTrDoor>().to;
                    toDoor.GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                    Transform fromDoor = doorTr.GetComponent<GTrDoor>().from;
                    fromDoor.GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                }
            }
        }
    }

    public void DestoryTutorial()
    {
        TutorialStyle tutorialStyle = GUtils.GetTutorialStyle();
        if (tutorialStyle == TutorialStyle.tutorialFowrad)
        {
            MgrGame.Instance.spadeCover.SetActive(false);
        }

        // Undoes the raise for each element type. Bombs use their own renderer. Butterflies lower
        // their own renderer plus two shell renderers. Other live elements lower their candy.
        // Elements without a gElement lower their first child SpriteRenderer if they are GZhenzi,
        // their own renderer otherwise, and skip dwarfs. Afterwards every child that has a
        // Renderer is lowered as well.
        for (int i = 0; i < highLists.Count; i++)
        {
            List<GIElement> eList = highLists[i];
            for (int j = 0; j < eList.Count; j++)
            {
                if (eList[j].isBomb)
                {
                    eList[j].GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                }
                else
                {
                    GElement tutorialE = eList[j].gElement;
                    if (tutorialE)
                    {
                        if (eList[j].GetComponent<GButterfly>() != null)
                        {
                            eList[j].GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                            eList[j].transform.Find("jiakeL/chong1_2").GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                            eList[j].transform.Find("jiakeR/chong1_2").GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                        }
                        else
                        {
                            tutorialE.candy.GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                        }

                    }
                    else
                    {
                        if (eList[j].GetComponent<GDwarf>() == null)
                        {
                            if(eList[j].GetComponent<GZhenzi>() != null)
                            {
                                SpriteRenderer spRender = eList[j].GetComponentInChildren<SpriteRenderer>();
                                spRender.sortingOrder -= GData.orderAdd;
                            }
                            else
                            {
                                eList[j].GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                            }
                            
                        }

                    }
                }

                for (int k = 0; k < eList[j].transform.childCount; k++)
                {
                    Transform child = eList[j].transform.GetChild(k);
                    if (child.GetComponent<Renderer>())
                    {
                        child.GetComponent<Renderer>().sortingOrder -= GData.orderAdd;
                    }
                }
            }

            Transform seat = highSeats[i].transform;
            // Seats return to the "frame" layer and drop by a fixed 81 instead of GData.orderAdd.
            seat.GetComponent<Renderer>().sortingLayerName = "frame";
            seat.GetComponent<Renderer>().sortingOrder -= 81;

        }

        if (drgonHorse != null)
        {
            Renderer dwarfSp = drgonHorse.transform.GetComponent<Renderer>();
            dwarfSp.sortingOrder -= GData.orderAdd;
        }


        // Restarts MgrGame's remind timer from the moment the tutorial closes.
        MgrGame.Instance.remindTime = Time.time;
		Destroy(gameObject);
        Destroy(fingerObj);
        if(uiPanel)
        {
            Destroy(uiPanel);
        }


        MgrGame.Instance.tutorialTimes++;
        // With a tutorialCount of 3, closing the third step ends the tutorial. It stores 1 under
        // GData.tutorialKey plus the level index and moves OtherState to state 1000; earlier steps
        // instead re-enable logic for the next step.
        if (MgrGame.Instance.tutorialTimes == MgrGame.Instance.tutorialCount)
        {
            
            MgrGame.Instance.tutorialStatus = (int)GameDefine.Tutorial.TutorialEnd;
            MgrGame.Instance.canLogicInTutorial = false;
            string key = GData.tutorialKey + GGlobeVarible.Instance.levelIndex; 
            PlayerPrefs.SetInt(key, 1);
            if(MgrGame.Instance.GameState == (int)GameDefine.MgrGameState.OtherState)
            {
                MgrGame.Instance.GameState = 1000;
            }
        }
        else
        {
            MgrGame.Instance.canLogicInTutorial = true;
        }

        if (spadeSpr)
        {
            Destroy(spadeSpr);
        }

        DoorTransTurorialRecover();

    }

    /// <summary>
    /// After canTouch, a click closes the dialog when the level has no move tutorial, on level 1
    /// from step 2, or on level 6 at step 0. Without a move tutorial, and on level 1 step 2, it
    /// cancels MgrGame's pending invokes; in the remaining cases it starts NextTutorial first.
    /// Clicks on any other move-tutorial step do nothing.
    /// </summary>
    public void onClickCloseButton()
    {

        if (!canTouch)
        {
            return;
        }
        
		bool isMoveTutorial =  GUtils.IsInMoveTutorialLevel();
		if(!isMoveTutorial 
		   || (GGlobeVarible.Instance.levelIndex == 1 && MgrGame.Instance.tutorialTimes >= 2)
		   || (GGlobeVarible.Instance.levelIndex == 6 && MgrGame.Instance.tutorialTimes == 0))
		{
            if (!isMoveTutorial
				|| (GGlobeVarible.Instance.levelIndex == 1 && MgrGame.Instance.tutorialTimes == 2))
			{
				MgrGame.Instance.CancelInvoke();
			}
			else
			{
				MgrGame.Instance.NextTutorial();
			}
			DestoryTutorial();
		}
		
    }

	public GameObject ShowSemiBlacks(float topOffset, float bottomOffset, float leftOffset, float rightOffset)
	{

        // Scales only the top and bottom offsets to the screen relative to 640×960. For 1080×1920,
        // ratio = 1920 × 640 / (1080 × 960) ≈ 1.185; left and right offsets are used unscaled.
        float ratio = Screen.height * 640f / (Screen.width * 960);
        
		topOffset *= ratio;
		bottomOffset *= ratio;
		
		GameObject mCanvas = GameObject.Find("Canvas");

        GameObject semiBlacks = GameObject.Instantiate(prefabSemiBlacks);
		semiBlacks.transform.SetParent(mCanvas.transform, false);

        GameObject semiBlackT = GameObject.Instantiate(prefabSemiBlackT);
		semiBlackT.transform.SetParent(semiBlacks.transform, false);
		semiBlackT.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(
			RectTransform.Axis.Vertical, topOffset);


        GameObject semiBlackB = GameObject.Instantiate(prefabSemiBlackB);
		semiBlackB.transform.SetParent(semiBlacks.transform, false);
		semiBlackB.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(
			RectTransform.Axis.Vertical, bottomOffset);

        GameObject semiBlackL = GameObject.Instantiate(prefabSemiBlackL);
		semiBlackL.transform.SetParent(semiBlacks.transform, false);
		RectTransform rectL = semiBlackL.GetComponent<RectTransform>();
		// Each side panel gets its width and is inset by the bottom and top offsets, so it fills
		// only the band between the top and bottom panels.
		rectL.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, leftOffset);
		rectL.offsetMin = new Vector2(rectL.offsetMin.x, bottomOffset);
		rectL.offsetMax = new Vector2(rectL.offsetMax.x, -topOffset);

        GameObject semiBlackR = GameObject.Instantiate(prefabSemiBlackR);
		semiBlackR.transform.SetParent(semiBlacks.transform, false);
		RectTransform rectR = semiBlackR.GetComponent<RectTransform>();
		rectR.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, rightOffset);
		rectR.offsetMin = new Vector2(rectR.offsetMin.x, bottomOffset);
		rectR.offsetMax = new Vector2(rectR.offsetMax.x, -topOffset);

		// Returns the container holding all four panels, so the caller can remove them together.
		return semiBlacks;
	}

    public void SetSpade()
    {
        Invoke("SpadeProcess", 0.01f);
    }

    void SpadeProcess()
    {
       
    }
}
