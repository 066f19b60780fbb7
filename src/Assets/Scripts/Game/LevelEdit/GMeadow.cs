/*
 * Defines a meadow element worth 100 points. Each break effect aimed at it removes one life and
 * plays a hit animation, a different one when life drops to 1. At zero it clears with a spine.
 * GDwarf treats any GMeadow in its cells as cover.
 */
using UnityEngine;

public class GMeadow : GIElement
{
	public GMeadow()
    {
		
    }

    public int life;
    public Sprite[] eleSprite;
    SpriteRenderer spr;

    void Awake()
    {
        base.Awake();
        this.vanished = true;
        this.transed = false;
        this.singleScore = 100;
        spr = base.gameObject.GetComponent<SpriteRenderer>();
    }

    // Use this for initialization
    void Start()
    {
        base.Start();
        setElePic();
    }


    void setElePic()
    {
        if (life == 1)
        {
            //random the medow;
            int randValue = UnityEngine.Random.Range(0, 3);
            // With int bounds, Range excludes 3, so one of the first three sprites is picked at
            // random each time.
            spr.sprite = eleSprite[randValue];
        }
    }

    private void MedowLifeUpdate(GIElement element)
    {
        if (element != this)
            return;
        this.life--;
        string eleAninateName = "ActionPrefab/E_nailao2";
        if (life == 1)
        {
            // Dropping to life 1 plays E_nailao; every other hit plays E_nailao2.
            eleAninateName = "ActionPrefab/E_nailao";
        }
        AddLifeChangeAnimation(eleAninateName, this);

        if (life == 0)
        {
            DeleteElement();
            GUtils.AddClearSpine(this);
        }
        else
        {
            setElePic();
        }
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        MedowLifeUpdate(element);
    }
}
