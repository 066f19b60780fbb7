/*
 * Sets up a grass cutter element that is not vanished, not transed and cannot be removed by spade.
 */
using UnityEngine;

public class GGrassCutter : GIElement
{
	public GGrassCutter()
    {
		
    }

    void Awake()
    {
        base.Awake();

        this.vanished = false;
        this.transed = false;
        this.canDisBySpade = false;
    }
}
