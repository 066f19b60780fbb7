/*
 * Defines a family of layered blockers selected by type. Each break effect aimed at it plays a hit
 * animation for its type and lowers life. Type 3 steps 4→2, 3 or 2→1, then 1→0; other types lose
 * one life per hit. Above zero the sprite is refreshed; at zero the element is deleted and then
 * cleared with a spine or hidden, and a wood or ice sound follows. It also decides which item in
 * its cell moves on a swap, reports type 3's task ids, and starts a move controller on entry for
 * types 1 to 3.
 */
using UnityEngine;
using System.Collections.Generic;

public class GWoodIceSoil : GIElement
{
	
    public int life;
    public Sprite[] eleSprite;

    /// <summary>
    /// type==0 wood 1 ice 2 two, 3 nueat 5 trans.
    /// </summary>
    public int type;

    /// <summary>
    /// 是否涂料上的花生.
    /// </summary>
    [HideInInspector]
    public bool isSoilMove;
    
	public GWoodIceSoil(){}

	void Awake()
	{
		base.Awake();
        this.vanished = true;
        // Every type above 0 except 4 is transed, and only type 5 can be exchanged. For example,
        // type 4 is neither.
        this.transed = (this.type > 0 && (type != 4));
        this.exchanged = (type == 5);
        // Types 0 and 2 score 100; type 1 and every type above 2 score 200.
        if (this.type == 0 || this.type == 2)
        {
            this.singleScore = 100;
        }
        else if (this.type == 1 || this.type > 2)
        {
            this.singleScore = 200;
        }
    }

	// Use this for initialization
	void Start () 
    {
        // Type 5 skips base.Start but still sets its sprite.
        if (this.type != 5)
        {
            base.Start();
        }
        setElePic();
    }

    void setElePic()
    {
        // The sprite index is life-1, for example life 3 shows eleSprite[2], so life must be at
        // least 1 here.
        int spridx = life - 1;
        SpriteRenderer spr = base.gameObject.GetComponent<SpriteRenderer>();
        spr.sprite = eleSprite[spridx];

        
        if (this.type == 3)
        {
            AddIdleSpine();
        }
    }

    public void AddIdleSpine()
    {
        // The idle spine is added only below 3 life and when not locked. Life 2 plays the s_1 idle
        // and life 1 the s_2 idle.
        if (this.life < 3 && !this.isLock)
        {

            string prefPath = GetSpineName(true);
            string animateName = "element_peanut_s_1_idle";
            if (this.life == 1)
                animateName = "element_peanut_s_2_idle";
            UnityEngine.Object prefab = Resources.Load(prefPath, typeof(GameObject));
            GameObject obj = (GameObject)GameObject.Instantiate(prefab);

            obj.transform.position = this.transform.position;
            // The spine is parented to this element, so it follows it and is destroyed along with
            // it.
            obj.transform.parent = base.transform;

            Spine.Unity.SkeletonAnimation spineAni = obj.GetComponent<Spine.Unity.SkeletonAnimation>();
            spineAni.state.ClearTracks();
                spineAni.skeleton.SetToSetupPose();
                spineAni.state.SetAnimation(0, animateName, false);
     
            
        }
    }

   

  

    
    void IceBrokenSpine()
    {
        string eleAninateName = "ActionPrefab/E_bingkuai";
        AddLifeChangeAnimation(eleAninateName, this);
    }

    void AddTwoLayerSpine()
    {
    }

    void PeaNutLifeChange()
    {
        // Life skips from 4 straight to 2, so a 4-life element needs three hits (4→2→1→0) and a
        // 3-life one needs two.
        if (this.life == 4)
        {
            this.life = 2;
        }
        else if (this.life == 3 || this.life == 2)
        {
            this.life = 1;
        }
        else if (this.life == 1)
        {
            this.life = 0;
        }
    }
    void PlaySoundProcess()
    {

        if (type == 0)
        {
            SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundWoodBroken], null, 1f);
        }
        else if (type == 1)
        {
            SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundIceBroken], null, 1f);
        }
    }

    void AddWoodAnimation()
    {
        // The animation name includes life before it is lowered. For example, a hit at life 2
        // plays E_hezi2.
        string eleAninateName = "ActionPrefab/E_hezi" + this.life;
        AddLifeChangeAnimation(eleAninateName, this);
    }

    void WISLifeUpdate(GIElement element)
    {
        if (element != this)
            return;
        if (type == 0)
        {
            AddWoodAnimation();
        }
        else if(type==1)
        {
            IceBrokenSpine();
            
        }else
        {
            AddTwoLayerSpine();
        }
        if (type == 3)
        {
            PeaNutLifeChange();
        }
        else
        {
            this.life -= 1;
        }
        if (this.life == 0)
        {
            DeleteElement();
            // At zero, types 1 and 3 only hide their renderer, and type 3 also vanishes; all other
            // types get a clear spine.
            if (type == 1 || type == 3)
            {

                base.gameObject.GetComponent<Renderer>().enabled = false;
                if (type == 3) GUtils.ElementDestoryByVanish(this);
            }
            else
            {
                GUtils.AddClearSpine(element);
            }
        }
        else
        {
            setElePic();
        }
        // The sound plays on every hit, the last included, but only types 0 and 1 have one.
        PlaySoundProcess();
    }
    public override void BrokeEffectProcess(GIElement element)
    {
        WISLifeUpdate(element);
    }

    public override GIElement GetMoveElement()
    {
        // Type 0 hands over its vanish element. Type 1 hands over the first vanishing item in its
        // cell that has a gElement, or null so nothing moves. Other types use the base rule.
        if (this.type == 0)
        {
            return GetVanishElement();
        }
        else if (this.type == 1)
        {
            List<GIElement> work = MgrGame.Instance.elements[this.row][this.column];
            for (int i = 0; i < work.Count; i++)
            {
                if (work[i].vanished && (work[i].gElement != null))
                {
                    return work[i];
                }
            }
            return null;
        }
        return base.GetMoveElement();
    }

    public override int GetTaskId()
    {
        if (this.type == 3)
        {
            return GData.GreenStoneTaskID;
        }
        return base.GetTaskId();
    }

    public override int GetTaskUiIconId()
    {
        if (this.type == 3)
        {
            return 9;
        }
        return base.GetTaskUiIconId();
    }

    public override void AddEnterSpine(GIElement elem, float time, List<Vector2> posInfo,bool isDoorTrans)
    {
        // Only types 1 to 3 start the ElementMoveCtrl with the entry path; the component must be
        // on the same object.
        if (this.type > 0 && this.type < 4)
        {
            ElementMoveCtrl emc = base.gameObject.GetComponent<ElementMoveCtrl>();
            emc.InitMove(posInfo, isDoorTrans);
        }
    }
}
