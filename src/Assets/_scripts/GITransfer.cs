/*
 * Registers each enabled transfer with MgrGame and removes it on disable; the base Transfer does
 * nothing and reports false, ResetTransfer does nothing.
 */
using UnityEngine;

public class GITransfer : GIPriority
{
    [HideInInspector]
    public bool isGravity;

    protected void OnEnable()
    {
        if(null != MgrGame.Instance)
        {
            MgrGame.Instance.AddTransfer(this);
        }
    }

    protected void OnDisable ()
    {
        if (null != MgrGame.Instance)
        {
            MgrGame.Instance.RemoveTransfer(this);
        }
    }

    public virtual bool Transfer()
    {
        return false;
    }

    public virtual void ResetTransfer()
    {
    
    }
}
