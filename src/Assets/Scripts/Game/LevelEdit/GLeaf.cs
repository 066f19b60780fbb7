/*
 * Sets up a leaf element that is not vanished, not transed and not removable by spade, with no
 * further behaviour of its own.
 */
using UnityEngine;

public class GLeaf : GIElement
{
	public GLeaf()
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
