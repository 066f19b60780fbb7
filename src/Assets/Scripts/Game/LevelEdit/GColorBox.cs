/*
 * Defines a grid box element with a life counter. Each break effect aimed at it removes one life
 * and swaps its sprite. At zero it scales away; when cType is 0 it first spawns a regular element
 * from prefab cIndex in its own cell and registers it with the game manager. Boxes with cType 1
 * report their own task id and UI icon instead of the base ones.
 */
using UnityEngine;

public class GColorBox : GIElement
{

    public int life;
    public Sprite[] eleSprite;
    public int cIndex;
    public int cType;
	public GColorBox(){}


    // Use this for initialization
    void Awake()
    {
        base.Awake();
        // Only boxes with cType 0 start with transed set.
        this.transed = (cType == 0);
    }

    void Start()
    {
        base.Start();
    }

    private void setElePic()
    {
        SpriteRenderer spr = base.gameObject.GetComponent<SpriteRenderer>();
        // The sprite index is life-1, so eleSprite needs at least as many entries as the starting
        // life. For example, life 2 shows eleSprite[1].
        spr.sprite = eleSprite[this.life-1];
    }

    private void ColorBoxLifeUpdate(GIElement element)
    {
        if (element != this)
            return;
        this.life--;
        if (this.life == 0)
        {
            if (this.cType == 0)
            {
                Vector3 elementPos = MgrGame.Instance.seats[this.row][this.column].position;
                GameObject obj = GameObject.Instantiate(MgrGame.Instance.elementP[this.cIndex]);
                obj.transform.position = elementPos;
                obj.transform.parent = base.transform.parent;
                GElement elem = obj.GetComponent<GElement>();
                elem.InitElement(this.cIndex);
                // The new element is registered in the same row and column before this box deletes
                // itself.
                MgrGame.Instance.AddGElement(this.row, this.column, obj.GetComponent<GIElement>());
            }
            DeleteElement();
            GUtils.ElementDoScaleToDismiss(this);
        }                        
        else
        {
            setElePic();
        }
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        ColorBoxLifeUpdate(element);
    }

    public override int GetTaskId()
    {
        if (this.cType == 1)
            return GData.ColorBoxTaskID;
        return base.GetTaskId();
    }

    public override int GetTaskUiIconId()
    {
        if (this.cType == 1)
        {
            // The icon id is offset by the colour index. For example, cIndex 2 gives
            // ColorBoxTaskID_UI + 2.
            return GData.ColorBoxTaskID_UI + this.cIndex;
        }
        return base.GetTaskUiIconId();
    }
}
