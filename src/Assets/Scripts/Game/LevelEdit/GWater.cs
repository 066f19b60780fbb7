/*
 * Sets up a water element that holds a GSeatPass direction. It is not vanished, not transed and
 * not spade-removable, and has no behaviour of its own.
 */
using UnityEngine;

public class GWater : GIElement
{
    public GSeatPass dir;
    
	public GWater()
	{
		
	}


        void Awake()
        {
            base.Awake();
            this.vanished = false;
            this.transed = false;
            this.canDisBySpade = false;
        }

        // Use this for initialization
        void Start()
        {

            base.Start();
        }

    }
