/*
 * Defines the basic coloured element. InitElement sets typeIndex, which chooses its sprite, its
 * task id (typeIndex+1) and its UI icon (typeIndex), and resets its per-use state. When a break
 * effect targets it, it removes itself from the grid and vanishes with a sound. If it is first in
 * its cell and the manager hands back a grass cutter, it flies into the cutter instead. A drag
 * exchanges it with the target cell's movable element through the base bomb and exchange handling,
 * then starts the vanish pass.
 */
using UnityEngine;
using System.Collections.Generic;

public class GElement : GIElement
{


    public Sprite[] eleSprite;
    public int typeIndex;
    [HideInInspector]
    public bool isTouched;
    [HideInInspector]
    public GIElement bombElem;
    [HideInInspector]
    public int cBombIndex;
    [HideInInspector]
    public int normalScore;
    public GameObject candy;
    private SpriteRenderer spr;
    [HideInInspector]
	public bool isShowClearParticle = true;

	[HideInInspector]
	public List<GIElement> selfList;

    public GElement()
    {
		
    }

    void Start()
    {
    }

    
    void Awake()
    {
        base.Awake();
        this.exchanged = true;
        this.singleScore = 10;
        this.canChangeByMabic = true;
        spr = base.gameObject.GetComponentInChildren<SpriteRenderer>();
		// selfList is built once in Awake and holds only this element.
		selfList = new List<GIElement> ();
		selfList.Add(this);
	}

    public void InitElement(int index)
    {
        this.typeIndex = index;
        this.transform.localScale = Vector3.one;
		this.transform.localEulerAngles = Vector3.zero;
		this.animatorCtrl.PlayAnimation("Idle", "animation/Idle");
        // When a child sprite is already set, its sprite is replaced by type. Otherwise the
        // object's own SpriteRenderer is used from here on and its sprite is left unchanged.
        if (spr != null && spr.sprite != null)
        {
            spr.sprite = eleSprite[typeIndex];
        }
        else
        {
            spr = base.gameObject.GetComponent<SpriteRenderer>();
        }
        vanishing = false;
        ResetObjPos();
        // The bomb link, touch flag and normal score are reset on every InitElement call.
        cBombIndex = 0;
        bombElem = null;
        isTouched = false;
        spr.enabled = true;
        normalScore = 0;
    }

    public void GrassBrokeProcess(GTrGrassCutter gCElem, int type)
    {
        SpriteRenderer _sprt = base.gameObject.GetComponent<SpriteRenderer>();
        // The sorting order is raised to 100 during the flight to the cutter.
        _sprt.sortingOrder = 100;
        //add animate
        float time = 0.3f;
        Vector3 ePos = gCElem.transform.position;
        GAniMoveToPos ani = new GAniMoveToPos(ePos, base.transform.gameObject, time, "easeInCubic");
        MgrGame.Instance.AddAnimate(ani);
        gCElem.SetProgress(time);
        // Removal waits 1.2 times the flight time, for example 0.36 s for the 0.3 s move, so the
        // element is not removed before it arrives.
        RemoveEleDelayTime(time * 1.2f);
    }

    void BrokeProcess(GIElement element)
    {
        if (element != this)
            return;
        List<GIElement> work = MgrGame.Instance.elements[this.row][this.column];
        int index = work.IndexOf(this);
        // When other items come before it in its cell list, the element is deleted and vanished
        // with a sound. The grass cutter path is tried only when nothing precedes it.
        if (index > 0)
        {
            bool isWall = false;
            bool isBoundry = false;
            for (int i = 0; i < index; i++)
            {
                if (work[i].transform.GetComponent<GWall>() != null)
                {
                    isWall = true;
                    break;
                }
            }
            if (isWall)
            {
                DeleteElement();
                GUtils.ElementDestoryByVanish(this);
                MgrVanishAudio.Instance.PlayVanishAudio();
            }
            else if(! isBoundry)
            {
                DeleteElement();
                GUtils.ElementDestoryByVanish(this);
                MgrVanishAudio.Instance.PlayVanishAudio();
            }
        }
        else
        {
            // A null result from GrassCutterProcess means plain vanishing with a sound.
            GTrGrassCutter gcElem = MgrGame.Instance.GrassCutterProcess(this);
            DeleteElement();
            if (gcElem != null)
            {
                GrassBrokeProcess(gcElem, 0);
            }
            else
            {
                GUtils.ElementDestoryByVanish(this);
                MgrVanishAudio.Instance.PlayVanishAudio();
            }
        }
    }

    public override void TouchMoveProcess(GIElement element, GSeatPass dir,int cRow,int cColumn)
    {
        if (element != this)
            return;
		GIElement moveTo = null;
		List<GIElement> change1 = MgrGame.Instance.elements[cRow][cColumn];
		if (change1 != null && change1.Count > 0) {
			moveTo = change1[0].GetMoveElement();
		}
		//exchange the element
		MgrGame.Instance.exchangeTouch = element;
		MgrGame.Instance.exchangeTo = moveTo;

		// A milk object on the target element is flagged as changed before the exchange.
		if (moveTo != null && moveTo.milk != null)
		{
			moveTo.milk.isChange = true;
		}
		GIElement elem = element;
		bool moveBomb = moveBombProcess(moveTo,elem);

		// When moveBombProcess returns false, the target's bomb level is raised before the
		// exchange.
		if (!moveBomb) {
			moveTo.BombLevelUp();
		}
		ChangeElemProcess(moveTo,elem,moveBomb,dir);
		MgrGame.Instance.BeginVanish();

    }

    public override void BrokeEffectProcess(GIElement element)
    {
        BrokeProcess(element);
    }

    public override int GetTaskId()
    {
        return (this.typeIndex + 1);
    }

    public override int GetTaskUiIconId()
    {
        return this.typeIndex;
    }
}
