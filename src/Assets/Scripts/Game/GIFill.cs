/*
 * Base for board fill behaviour on top of GIPriority: source transforms, fill positions and
 * virtual fill hooks that do nothing or return false by default.
 */
using UnityEngine;

public class GIFill : GIPriority
{
	public Transform[] fillFrom;

    public virtual void GetFillPosInfo()
    {
    }
    public virtual void DoFillInit(GameObject parent)
    {
    }
	public virtual bool DoFillLine(GameObject parent)
    {
        return false;
    }

	public virtual bool DoFillButterFly (GameObject parent)
	{
		return false;
	}

    public virtual void CreateMaskBlockByFillPos()
    {
    }

    public Vector2[] fillPosInfo;
}
