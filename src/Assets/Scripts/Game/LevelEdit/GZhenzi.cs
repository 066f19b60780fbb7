/*
 * Defines a swappable element with priority 5 and a score of 50. The first break effect aimed at
 * it sets the manager's elementBreakTrans flag, plays a break animation and destroys it. Dragging
 * follows the same steps as GDrinkBottle: seat passability is checked in the drag direction, the
 * target cell's movable element is recorded as the exchange partner, the bomb and exchange
 * handling run, and the vanish pass starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class GZhenzi : GIElement
{
    public GZhenzi()
    {
		
    }

     void Awake()
    {
         base.Awake();
         this.priority = 5;
         this.exchanged = true;
         this.transed = true;
         this.singleScore = 50;
    }

     void ZhenZiLifeUpdate(GIElement element)
     {
         if (element != this)
             return;
         // The flag is raised before the animation and the removal.
         MgrGame.Instance.elementBreakTrans = true;
         string eleAninateName = "ActionPrefab/E_banli";
         AddLifeChangeAnimation(eleAninateName, this);
         DeleteElement();
         GUtils.ElementDestoryByVanish(this);
     }

     public override void BrokeEffectProcess(GIElement element)
     {
         ZhenZiLifeUpdate(element);

     }

     public override void TouchMoveProcess(GIElement element, GSeatPass dir, int cRow, int cColumn)
     {
         if (element != this)
             return;

         GSeatProperty seat = MgrGame.Instance.GetSeatProperty(this.row, this.column);

         GSeatPass seat1 = seat.SeatPass;
         GSeatProperty cSeat = MgrGame.Instance.GetSeatProperty(cRow, cColumn);
         GSeatPass seat2 = cSeat.SeatPass;

         // Nothing happens when the seat passes of the two cells block movement in the drag
         // direction.
         if (!GUtils.canBlankThrough(seat1, seat2, dir))
             return;
         //exchange the element
         GIElement moveTo = null;
         List<GIElement> change = MgrGame.Instance.elements[cRow][cColumn];
         if (change != null && change.Count > 0)
         {
             moveTo = change[0].GetMoveElement();
         }
         MgrGame.Instance.exchangeTouch = element;
         MgrGame.Instance.exchangeTo = moveTo;
         GIElement elem = element;
         bool moveBomb = moveBombProcess(moveTo, elem);

         // When moveBombProcess returns false, the target's BombLevelUp runs before the exchange,
         // as in GElement.
         if (!moveBomb)
         {
             moveTo.BombLevelUp();
         }
         ChangeElemProcess(moveTo, elem, moveBomb, dir);
         MgrGame.Instance.BeginVanish();
     }

     public override int GetTaskId()
     {
         return GData.ZhenZiTaskID;
     }

     public override int GetTaskUiIconId()
     {
         return 6;
     }
}
