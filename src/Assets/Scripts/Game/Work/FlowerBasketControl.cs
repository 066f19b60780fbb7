/*
 * Plays the basket animation attached to a flower element. During element_basket_3, the event
 * "hua_1" asks the element's GFlower to create its flower. When any animation completes, the
 * element's sprite is shown again, GFlower.fBObj is cleared and the basket is destroyed. element
 * must be assigned before that event fires.
 */
using UnityEngine;
using Spine.Unity;


public class FlowerBasketControl : MonoBehaviour {

    [HideInInspector]
    public GIElement element;

    [HideInInspector]
    SkeletonAnimation basketAnimation;

    void Awake()
    {
        basketAnimation = GetComponent<SkeletonAnimation>();
    }

    void Start()
    {
        if (basketAnimation == null) {
            return;
        }
        basketAnimation.state.Complete += delegate (Spine.TrackEntry trackEntry)
        {
            DestoryAnimate();
        };
        basketAnimation.state.Event += BasketEvent;
    }

    public void DestoryAnimate()
    {
        if (element != null) {
            element.gameObject.GetComponent<SpriteRenderer>().enabled = true;
            element.gameObject.GetComponent<GFlower>().fBObj = null;
        }
        
        GameObject.Destroy(this.gameObject, 0);
    }

    void BasketEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        string anName = basketAnimation.state.GetCurrent(0).Animation.Name;

        if (anName== "element_basket_3" && e.Data.Name == "hua_1") {
            element.gameObject.GetComponent<GFlower>().CreateFlower();
        }

    }
}
