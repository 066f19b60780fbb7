/*
 * Defines a flower basket that fills with each break effect aimed at it. Life rises by one up to
 * 3, the basket spine is rebuilt with the clear animation for the new level, and the plain sprite
 * is hidden. Once flowers have been created, a full basket drops back to 0. CreateFlower spawns
 * five flower spine objects at the basket's seat, links each back to this script, and sets the
 * manager's flowerBreakTrans flag.
 */
using UnityEngine;

public class GFlower : GIElement
{
	public GFlower()
    {
		
    }

    public int life;
    public Sprite[] eleSprite;
    [HideInInspector]
    public bool createdFlower;
    [HideInInspector]
    public GameObject fBObj;

    void Awake()
    {
        base.Awake();
        vanished = false;
        transed = false;
        canDisBySpade = false;
    }

    // Use this for initialization
    void Start()
    {        
        base.Start();
        setElePic();
    }


    void setElePic()
    {
        // Only life 0 to 2 has a sprite here; at 3 the current sprite is kept.
        if (life>2)
            return;
        SpriteRenderer spr = base.gameObject.GetComponent<SpriteRenderer>();
        // eleSprite is indexed by life directly, so it needs three entries.
        spr.sprite = eleSprite[life];
    }

    public void CreateFlower()
    {
        int num = 5;
         GameObject controlLayer = GameObject.Find("elementLayer");
        Vector3 elementpos = MgrGame.Instance.seats[this.row][this.column].position;
        for (int i = 0; i < num; i++)
        {
            string prefPath = "BaseElementSpine/" + "cFlower";
            string animateName = "basket_hua_1";
            UnityEngine.Object prefab = Resources.Load(prefPath, typeof(GameObject)); 
            // Each flower is a fresh instance of the same prefab. It is placed under the object
            // named elementLayer, which must exist in the scene.
            GameObject obj = (GameObject)GameObject.Instantiate(prefab);
            obj.transform.position = elementpos;
            obj.transform.parent = controlLayer.transform;

            Spine.Unity.SkeletonAnimation spineAni = obj.GetComponent<Spine.Unity.SkeletonAnimation>();
            spineAni.state.ClearTracks();
            spineAni.skeleton.SetToSetupPose();
            spineAni.state.SetAnimation(0, animateName, false);

            CreateFlowerControl cFC = obj.GetComponent<CreateFlowerControl>();
            cFC.flowerScript = this;
        }
        MgrGame.Instance.flowerBreakTrans = true;

    }
    void FlowerBasketUpdate()
    {
        if (fBObj != null) 
        {
            // Any earlier basket spine is destroyed before the new one is made, so only the newest
            // one is referenced.
            Destroy(fBObj, 0.0f);
            fBObj = null;
        }
        // The new spine is created at the basket's position under the same parent and plays the
        // clear animation chosen from the updated life.
        fBObj = (GameObject)Instantiate(Resources.Load(GetSpineName(true), typeof(GameObject)), transform.position, Quaternion.identity, transform.parent);
        fBObj.GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, GetClearAnimateName(true), false);

        fBObj.GetComponent<FlowerBasketControl>().element = this;
        base.gameObject.GetComponent<SpriteRenderer>().enabled = false;
    }

    public void FlowerLifeUpdate(GIElement element)
    {
        if (element != this)
            return;
        life++;
        if (life > 3)
        {
            // Life is clamped at 3, so a hit at 3 stays at 3 and replays element_basket_3.
            life = 3;
        }
        FlowerBasketUpdate();
        if (createdFlower == true &&life == 3)
        {
            // The reset comes after FlowerBasketUpdate, so the full-basket animation plays before
            // life returns to 0.
            life = 0;
        }
        
        setElePic();        
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        FlowerLifeUpdate(element);
    }

    public override string GetSpineName(bool isTop)
    {
        return "OtherElement/flowerBasket";
    }

    public override string GetClearAnimateName(bool isTop)
    {
        // Life 1, 2 and 3 each have their own animation; any other value falls back to
        // element_basket_1.
        if (this.life == 1)
            return "element_basket_1";
        else if (this.life == 2)
            return "element_basket_2";
        else if (this.life == 3)
            return "element_basket_3";
        else return "element_basket_1";
    }
}
