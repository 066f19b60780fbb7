/*
 * Rotates the element lists along a chain of water seats by one step, shifting what sits on each
 * seat to the next seat and wrapping the last back to the first. Transfer runs the rotation at
 * most once until ResetTransfer clears riverTrans, and only in the playing or failed state after
 * elements have vanished. Leaves on water seats and the elements on them are animated to their new
 * cells; the river counts as a transfer only when some leaf moved. The first rotation also needs
 * every element on the board to be free of locks, which starts the river for later rotations.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 河流落下
 * */
public class GTrRiver:GITransfer{
	
	/// <summary>
	/// Ordered water seats: the contents of seat i move to seat i + 1, and the last seat's contents
	/// move to the first.
	/// </summary>
	public Transform[] waterTrans;
	/// <summary>
	/// Leaf objects; a leaf whose row and column match a water seat is animated with that seat's
	/// contents.
	/// </summary>
	public Transform[] leafsTrans;
	
	/// <summary>
	/// Set once a rotation runs; blocks further rotations until ResetTransfer.
	/// </summary>
	[HideInInspector]
	public bool riverTrans = false;
	
	/// <summary>
	/// True if any element in the list carries a GWater component.
	/// </summary>
	public bool IsBlockInRiver(List<GIElement> eList) {
		for(int i = 0; i < eList.Count; i++) {
			if(eList[i].GetComponent<GWater>() != null) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// False as soon as any element on any seat is locked or logic-locked.
	/// </summary>
	public bool canRiverTrans() {
		for (int row = 9; row >= 0; row--) 
		{
			for (int column = 0; column < GData.columns; column++) 
			{
				Transform seatTrans = MgrGame.Instance.seats[row][column];
				
				if(seatTrans != null) 
				{
					List<GIElement> eList = MgrGame.Instance.elements[row][column];
					for(int i = 0; i < eList.Count; i++) {
						if(eList[i].isLock || eList[i].isLogicLock) {
							return false;
						}
					}
				}
			}
		}
		return true;
	}
	
	/// <summary>
	/// A ring means the first and last water seats are orthogonal neighbours. Example: (2,3) and
	/// (2,4) form a ring, while (2,3) and (3,4), being diagonal, do not.
	/// </summary>
	public bool isRing() {
		Vector3 waterStartPos = waterTrans[0].position;
		int startRow, startColumn;
		GUtils.CalcIndex(ref waterStartPos, out startRow, out startColumn);
		
		Vector3 waterEndPos = waterTrans[waterTrans.Length - 1].position;
		int endRow, endColumn;
		GUtils.CalcIndex(ref waterEndPos, out endRow, out endColumn);
		
		if((startRow == endRow && Mathf.Abs(endColumn - startColumn) == 1) ||
		   (endColumn == startColumn && Mathf.Abs(endRow - startRow) == 1)) {
			return true;
		}
		return false;
	}
	
	public override bool Transfer(){
		bool isTransfer = false;
		if (MgrGame.Instance.GameState != (int)GGameState.GS_PLAYING && MgrGame.Instance.GameState != (int)GGameState.GS_FAILED)
		{
			return false;
		}

		if(MgrGame.Instance.isElementVanished && !riverTrans) {
			
            // Before startRiver is set, locked elements block the rotation; once it is set, the
            // rotation runs even with locks.
            if (!canRiverTrans()) {
                if (!MgrGame.Instance.startRiver) {
                    return false;
                }
            } else {
				if(!MgrGame.Instance.startRiver) {
	                MgrGame.Instance.startRiver = true;
	            }
			}

            riverTrans = true;
			
			SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[GData.SoundRiverTrans], null, 1f);
			
			bool isRing = this.isRing();
			
			// Entry i holds the leaf on water seat i, or null; when two leaves match a seat, the
			// later one wins.
			GIElement[] eleArrWithLeaf = new GIElement[waterTrans.Length];
			for(int i = 0; i < waterTrans.Length; i++) {
				Vector3 posTemp = waterTrans[i].position;
				int rowTemp, columnTemp;
				GUtils.CalcIndex(ref posTemp, out rowTemp, out columnTemp);
				
				for(int j = 0; j < leafsTrans.Length; j++) {
					GIElement leaf = leafsTrans[j].GetComponent<GIElement>();
					int rowLeaf = leaf.row;
					int columnLeaf = leaf.column;
					
					if(rowTemp == rowLeaf && columnLeaf == columnTemp) {
						eleArrWithLeaf[i] = leafsTrans[j].GetComponent<GIElement>();
					}
				}
			}
			
			// Carries the list that stood at a seat before it was overwritten. With seats A, B, C:
			// step 0 gives B the list of A and keeps old B; step 1 gives C old B and keeps old C;
			// step 2 gives A old C.
			List<GIElement> eListLast = new List<GIElement>();
			for(int i = 0; i < waterTrans.Length; i++) {
				Vector3 posTemp = waterTrans[i].position;
				int rowBegin, columnBegin;
				GUtils.CalcIndex(ref posTemp, out rowBegin, out columnBegin);
				
				int swapIndex = i + 1;
				if(swapIndex == waterTrans.Length) 
				{
					swapIndex = 0;
				}

				Vector3 posNext = waterTrans[swapIndex].position;
				int rowLast, columnLast;
				GUtils.CalcIndex(ref posNext, out rowLast, out columnLast);
				
				List<GIElement> eList = MgrGame.Instance.elements[rowBegin][columnBegin];
				List<GIElement> eListTemp = MgrGame.Instance.elements[rowLast][columnLast];

				if(i == 0) 
				{
					MgrGame.Instance.elements[rowLast][columnLast] = eList;
				} 
				else 
				{
					MgrGame.Instance.elements[rowLast][columnLast] = eListLast;
				}
				
				List<GIElement> eListMove = MgrGame.Instance.elements[rowLast][columnLast];
				for(int j = 0; j < eListMove.Count; j++) {
					// Each moved element gets the row and column of its new seat.
					eListMove[j].setPoInfo(rowLast, columnLast);
				}
				
				eListLast = eListTemp;
				
				// Only seats with a leaf are animated, and only they set isTransfer.
				if(eleArrWithLeaf[i] != null) {
					GIElement leaf = eleArrWithLeaf[i];

					List<GIElement> allElement = GUtils.getTransedElements(rowLast,columnLast);
					
					// Fly time comes from the distance between the destination and source seat
					// positions.
					float flyTime = GUtils.GetmoveTime(MgrGame.Instance.seats[rowLast][columnLast].position, MgrGame.Instance.seats[rowBegin][columnBegin].position);
					
					// On the wrap step of a river that is not a ring, the leaf and its elements
					// use LeafMoveToNotRingEnd with both seats' water directions instead of a
					// straight move.
					if(swapIndex == 0 && !isRing) {
						GSeatPass dirTargetPos = waterTrans[i].GetComponent<GWater>().dir;
						GSeatPass dirInToPos = waterTrans[swapIndex].GetComponent<GWater>().dir;
						leaf.LeafMoveToNotRingEnd(rowLast, columnLast, dirTargetPos, dirInToPos);
					} else {
						leaf.MoveToProcess(rowLast, columnLast, flyTime, false);
					}
					
					if(swapIndex == 0 && !isRing) {
						GSeatPass dirTargetPos = waterTrans[i].GetComponent<GWater>().dir;
						GSeatPass dirInToPos = waterTrans[swapIndex].GetComponent<GWater>().dir;
						
						for(int j = 0; j < allElement.Count; j++) {
							GIElement ele = allElement[j];
							ele.LeafMoveToNotRingEnd(rowLast, columnLast, dirTargetPos, dirInToPos);
						}
					} else {
						for(int j = 0; j < allElement.Count; j++) {
							GIElement ele = allElement[j];
							ele.MoveToProcess(rowLast, columnLast, flyTime, false);
						}
					}
					
					isTransfer = true;
				}
				
			}
			
		}

		return isTransfer;
	}
	
	/// <summary>
	/// Clears riverTrans so the next Transfer can rotate the river again.
	/// </summary>
	public override void ResetTransfer()
	{
		riverTrans = false;
	}
}
