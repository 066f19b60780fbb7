/*
 * Defines a swappable bottle element that plays an idle animation unless the tutorial status is 1.
 * When it is dragged toward a neighbouring cell whose seat passes allow the move, it records
 * itself and the target's movable element as the exchange pair in the game manager. It then runs
 * the base bomb and exchange handling, starts the vanish pass and marks itself changed.
 * CreateMissleSet and SetIdle switch between the sprite renderer and a separate idle spine object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GDrinkBottle : GIElement
{
    [HideInInspector]
    public bool isChange;
    public GameObject idleSpine;
    [HideInInspector]
    public bool isHitByBomb;
    public GDrinkBottle()
    {
    }

	// Use this for initialization
	private void Awake()
    {
        base.Awake();
        this.exchanged = true;
        this.isCrossGrass = true;
        this.canDisBySpade = false;
	}

    private void Start()
	{
        if (MgrGame.Instance.tutorialStatus != 1)
        {
            this.animatorCtrl.PlayAnimation("injectorIdle", "animation/InjectorIdle");
        }
    }

    public void CreateMissleSet()
    {
        // The switch back to the sprite is delayed by 0.02 seconds. Invoke finds the method by its
        // name string, so renaming CreateMissleSetProcess breaks the call without a compile error.
        Invoke("CreateMissleSetProcess", 0.02f);
    }

    private void CreateMissleSetProcess()
    {
        this.gameObject.GetComponent<Renderer>().enabled = true;
        GUtils.SetActiveSafe(this.idleSpine, false);
    }

    public void SetIdle(bool isIdle)
    {
        this.gameObject.GetComponent<Renderer>().enabled = false;
        GUtils.SetActiveSafe(this.idleSpine, true);
    }

	public override void TouchMoveProcess(GIElement element, GSeatPass dir, int cRow, int cColumn)
    {
        if (element != this)
            return;

        GSeatProperty seat = MgrGame.Instance.GetSeatProperty(this.row, this.column);

        GSeatPass seat1 = seat.SeatPass;
        GSeatProperty cSeat = MgrGame.Instance.GetSeatProperty(cRow, cColumn);
        GSeatPass seat2 = cSeat.SeatPass;

        // The drag is ignored when the seat passes of the two cells block movement in the drag
        // direction.
        if (!GUtils.canBlankThrough(seat1, seat2, dir))
            return;
        GIElement moveTo = null;
        List<GIElement> change1 = MgrGame.Instance.elements[cRow][cColumn];
        if (change1 != null && change1.Count > 0)
        {
            // Only the first item in the target cell is asked for its movable element. An empty or
            // missing list leaves moveTo null.
            moveTo = change1[0].GetMoveElement();
        }
        //exchange the element
        MgrGame.Instance.exchangeTouch = element;
        MgrGame.Instance.exchangeTo = moveTo;

        GIElement elem = element;
        // Unlike GElement and GZhenzi, no BombLevelUp call follows here, whatever moveBombProcess
        // returns.
        bool moveBomb = moveBombProcess(moveTo, elem);

        ChangeElemProcess(moveTo, elem, moveBomb, dir);
        MgrGame.Instance.BeginVanish();
        // isChange is set only after the exchange and the vanish pass have been started.
        this.isChange = true;
    }

    public override int GetTaskId()
    {
        return GData.DrinkTaskID;
    }

    public override int GetTaskUiIconId()
    {
        return 7;
    }
}
