/*
 * Base animation type; execute does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class GIAnimate
{
    public virtual void execute(GameObject obj, string oncomplete)
    {
    }
}
