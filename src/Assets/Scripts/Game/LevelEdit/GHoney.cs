/*
 * Defines a honey element worth 100 points. The first break effect aimed at it removes it from the
 * grid, scales it away and sets the manager's isHoneyDis flag.
 */
using UnityEngine;

public class GHoney : GIElement
{
    [HideInInspector]
    public GameObject[] boundry;

	public GHoney()
    {
		
    }

    // Use this for initialization
    void Awake()
    {
        base.Awake();

        this.vanished = true;
        this.transed = false;
        this.singleScore = 100;
    }

    void Start()
    {
        base.Start();
    }

    private void DisHoney(GIElement element)
    {
        if (element != this)
            return;
        // The element is deleted from the grid before its scale-out starts.
        DeleteElement();
        GUtils.ElementDoScaleToDismiss(element);
        MgrGame.Instance.isHoneyDis = true;
        
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        DisHoney(element);
    }

    public override int GetTaskId()
    {
        return GData.HoneyTaskID;
    }

    public override int GetTaskUiIconId()
    {
        return GData.HoneyTaskID_UI;
    }

}
