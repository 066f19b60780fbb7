/*
 * Sets up a wall element with up to four side pieces in wallObj, in the order top, bottom, left,
 * right. In Awake each piece takes the element's priority as its sorting order. A piece is
 * destroyed when the matching side flag on its seat is set.
 */
using UnityEngine;

public class GWall : GIElement
{
	public GWall()
    {
		
    }

    public GameObject[] wallObj;

    // Use this for initialization
    void Start()
    {
    }

    void Awake()
    {
        base.Awake();
        this.vanished = false;
        this.transed = false;
        this.canDisBySpade = false;
        // this.seat and its propSeat must be assigned by the time Awake runs, because they are
        // read here.
        for (int i = 0; i < this.wallObj.Length; i++)
        {
            GameObject obj = this.wallObj[i];
            SpriteRenderer spr = obj.GetComponent<SpriteRenderer>();
            spr.sortingOrder = this.priority;
            // Index 0 and any index above 3 read the top flag.
            bool isDestroy = this.seat.propSeat.top;

            if (i == 1)
            {
                isDestroy = this.seat.propSeat.bottom;
            }
            else if (i == 2)
            {
                isDestroy = this.seat.propSeat.left;
            }
            else if (i == 3)
            {
                isDestroy = this.seat.propSeat.right;
            }
            if (isDestroy)
            {
                Destroy(obj); 
            }
        }
    }

}
