/*
 * Runs one gravity step over the board grid after elements have vanished, moving pieces into empty
 * deposit seats. Transfer scans rows from 9 down to 0 across every column. A fillable seat whose
 * top element is far from the seat gets a settle-in-place path. An empty deposit seat with no door
 * asks GetGravityTransPosOneByOne for a source, first from GetMaxDisPoint and then from a diagonal
 * search by GetCheckRowAndColumnLR, which uses CanUpRightOrLeftDown to skip neighbours that can
 * drop straight instead. Each path's last two entries give the source and destination cells; the
 * source's elements are re-registered at the destination, locked and animated along the path.
 * ColumnGravityTransfer repeats the same scan for one column.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GTrGravity:GITransfer{
	public override bool Transfer(){
		// Becomes true once any seat produces a move path in this pass.
		bool isTransfer = false;

		// Nothing moves until MgrGame reports that elements have vanished.
		if (!MgrGame.Instance.isElementVanished) {
				return false;
		}

		// A new all-zero array each call; a seat is handled only while its row is at least its
		// column's flag.
		MgrGame.Instance.GravityColumnFlag = new int[GData.columns];
		// The scan starts at row 9, not GData.rows - 1.
		for (int row = 9; row >= 0; row--) {
			for (int column = 0; column < GData.columns; column++) {
				
				if(row >= MgrGame.Instance.GravityColumnFlag[column]) {
					
					Transform seatTrans = MgrGame.Instance.seats[row][column];

					if(seatTrans != null) {
						
						bool canFillin = GUtils.IsCanFillInPos(row, column);

						// Path of cells for the move; a move happens only when it holds two or
						// more entries.
						List<Vector2> posInfo = new List<Vector2>();

						if(canFillin) {
							List<GIElement> allElement = GUtils.getTransedElements(row, column);
							
							if(allElement.Count > 0 && !allElement[0].isLogicLock) {
								// An element more than 0.6 units off its seat in y gets a path
								// that starts and ends at its own cell, so it is re-added there
								// and animated into place.
								if(Mathf.Abs(allElement[0].transform.position.y - seatTrans.position.y) > 0.6f) {
									Vector2 posTarget = new Vector2(row,column);
									
									posInfo.Add(posTarget);
									posInfo.Add(posTarget);
								}
							}
							
						} else {
							
							bool isExistsDeposit = MgrGame.Instance.GetSeatProperty(row,column).deposit;
							
							// Only an empty deposit seat without a door looks for a piece to pull
							// in.
							if(isExistsDeposit) {
								Transform doorTransTemp;
								bool isHaveToDoorTemp = GUtils.IsHaveToDoorInPos(ref row, ref column, out doorTransTemp);
								if (!isHaveToDoorTemp)
								{
									List<GIElement> allElement = GUtils.getTransedElements(row,column);
									if(allElement.Count == 0) {
										GetGravityTransPosOneByOne(ref row, ref column, out posInfo);
									}
								}
							}
						}
						
						if(posInfo.Count > 1) {
							isTransfer = true;

							// Second-to-last path entry is the source cell, the last one the
							// destination.
							int rowTemporary = (int)posInfo[posInfo.Count - 2].x;
							int columnTemporary = (int)posInfo[posInfo.Count - 2].y;
							int rowMoveTo = (int)posInfo[posInfo.Count - 1].x;
							int columnMoveTo = (int)posInfo[posInfo.Count - 1].y;

							List<GIElement> allElement = GUtils.getTransedElements(rowTemporary,columnTemporary);
							// When the door layer has children and the source cell has a door,
							// MgrGame's inDoorTransNeedTransAgain flag is raised.
							if (MgrGame.Instance.doorLayer && MgrGame.Instance.doorLayer.transform.childCount > 0)
							{
								Transform doorTransTemp;
								bool isHaveToDoorTemp = GUtils.IsHaveToDoorInPos(ref rowTemporary, ref columnTemporary, out doorTransTemp);
								if (isHaveToDoorTemp)
								{
									MgrGame.Instance.inDoorTransNeedTransAgain = true;
								}
							}

							// Each moved element becomes isLock and isLogicLock, so the
							// !isLogicLock checks later in this scan leave it alone and it cannot
							// move twice in one pass.
							if(allElement.Count > 0 && !allElement[0].isLogicLock) {
								for(int i = 0; i < allElement.Count; i++) {
									GIElement ele = allElement[i];
									ele.DeleteElement();
									MgrGame.Instance.AddGElement(rowMoveTo, columnMoveTo, ele);
									
									ele.isLock = true;
									ele.isLogicLock = true;
									// A hidden renderer is turned back on for elements with no
									// milk attached.
									if (ele.GetComponent<Renderer>() && ele.milk == null && !ele.GetComponent<Renderer>().enabled)
									{
										ele.GetComponent<Renderer>().enabled = true;
									}
									float flyTime = 0;
									// The whole path is passed to the animation, with a fly time
									// of 0.
									ele.EnterSpineAddToScene(ele, flyTime, posInfo, false);
								}
							}
						}

					}
				}
					
			}
		}

		return isTransfer;
	}

	/// <summary>
	/// Builds the move path into an empty deposit seat. If GetMaxDisPoint gives a target, the path
	/// goes from that cell to the cell one row higher in the same column, or stays on the cell when
	/// it is fillable and its element is more than 0.32 units off in y. Otherwise the diagonal
	/// search runs from the returned cell, and posInfo is left empty when both fail.
	/// </summary>
	public static void GetGravityTransPosOneByOne(ref int baseRow, ref int baseColumn, out List<Vector2> posInfo)
	{
		posInfo = new List<Vector2>();
		
		int nRow = baseRow;
		int nColumn = baseColumn;
		
		Vector2 vTarget;
		bool canGetTarget;
		GetMaxDisPoint(ref nRow, ref nColumn, out vTarget, out canGetTarget);
		
		if(canGetTarget) {
			int row = (int)vTarget.x;
			int column = (int)vTarget.y;
			
			bool canFillIn = GUtils.IsCanFillInPos(row, column);
			
			Vector3 posSeat = MgrGame.Instance.seats[row][column].position;
			List<GIElement> eleList = GUtils.getTransedElements(row, column);
			Vector3 elePos = eleList[0].transform.position;
			if(canFillIn && Mathf.Abs(posSeat.y - elePos.y) > 0.32f) {
				posInfo.Add(vTarget);
				posInfo.Add(vTarget);
			} else {
				posInfo.Add(vTarget);
				// Destination is one row above the source in the same column.
				posInfo.Add(new Vector2(vTarget.x + 1, vTarget.y));
			}
		} else {
			int checkRow = -2;
			int checkColumn = -2;
			bool isEnd;
			GSeatPass dirOut;
			
			int targetRow = (int)vTarget.x;
			int targetColumn = (int)vTarget.y;
			
			// A -1 row or column from GetMaxDisPoint means there is no start point for the
			// diagonal search.
			if(targetRow != -1 && targetColumn != -1) {
				GetCheckRowAndColumnLR(ref baseRow, ref baseColumn, ref targetRow, ref targetColumn, out checkRow, out checkColumn, out isEnd, out dirOut);
				if(isEnd) {
					
					bool canFillIn = GUtils.IsCanFillInPos(checkRow, checkColumn);
					
					Vector3 posSeat = MgrGame.Instance.seats[checkRow][checkColumn].position;
					Vector3 elePos = MgrGame.Instance.elements[checkRow][checkColumn][0].transform.position;
					
					if(canFillIn && Mathf.Abs(posSeat.y - elePos.y) > 0.32f) {
						posInfo.Add(new Vector2(checkRow, checkColumn));
						posInfo.Add(new Vector2(checkRow, checkColumn));
					} else {
						posInfo.Add(new Vector2(checkRow, checkColumn));
						
						// The diagonal move ends back in the searched column, one row up: an
						// UpLeft source at column c-1 moves to column c, and an UpRight source at
						// c+1 moves to c.
						if(dirOut == GSeatPass.UpLeft) {
							posInfo.Add(new Vector2(checkRow + 1, checkColumn + 1));
						} else if(dirOut == GSeatPass.UpRight) {
							posInfo.Add(new Vector2(checkRow + 1, checkColumn - 1));
						}
					}
				}
			}
			
		}
	}

	/// <summary>
	/// True when the element at (nowRow, nowColumn) can drop straight into the seat one row up.
	/// That seat must be an empty deposit seat with no door, the two seats' passes must allow an Up
	/// move, and the element must be transed and not logic-locked.
	/// </summary>
	public static bool CanUpRightOrLeftDown(int nowRow, int nowColumn)
	{
		int row = nowRow + 1;
		int column = nowColumn;
		GSeatPass Dir = GSeatPass.Up;
		
		// Only the upper row is bounds-checked; nowColumn is assumed to be in range.
		if (row >= 0 && row < GData.rows)
		{
			Transform seen = MgrGame.Instance.seats[row][column];
			Transform seen1 = MgrGame.Instance.seats[nowRow][nowColumn];
			
			if (seen != null && seen1 != null)
			{
				bool isExistsDeposit = MgrGame.Instance.GetSeatProperty(row, column).deposit;
				
				Transform doorTransTemp;
				bool isHaveToDoorTemp = GUtils.IsHaveToDoorInPos(ref row, ref column, out doorTransTemp);
				
				if (isExistsDeposit && !isHaveToDoorTemp)
				{
					
					List<GIElement> eList = GUtils.getTransedElements(row, column);
					
					if (eList.Count == 0)
					{
						GSeatProperty sp = MgrGame.Instance.GetSeatProperty(row, column);
						GSeatPass pass1 = sp.SeatPass;
						GSeatProperty sp1 = MgrGame.Instance.GetSeatProperty(nowRow, nowColumn);
						GSeatPass pass2 = sp1.SeatPass;
                        
						List<GIElement> eList2 = GUtils.getTransedElements(nowRow, nowColumn);
						bool flag = GUtils.canBlankThrough(pass1, pass2, Dir);
						if (flag && eList2.Count > 0 && eList2[0].transed && !eList2[0].isLogicLock)
						{
							return true;
						}
					}
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// Searches diagonal neighbours for a piece that can slide into column nColumn. The row checked
	/// runs from nRow - 1 up to baseRow - 1, trying the left neighbour (UpLeft) before the right
	/// one (UpRight) on each row. Example: nRow 3, baseRow 5, column 4 checks (2,3), (2,5), (3,3),
	/// (3,5), (4,3), (4,5). On a hit, checkRow/checkColumn hold the neighbour, isEnd is true and
	/// dir is the side found. Otherwise isEnd stays false and checkRow/checkColumn keep
	/// nRow/nColumn.
	/// </summary>
	public static void GetCheckRowAndColumnLR(ref int baseRow, ref int baseColumn, ref int nRow, ref int nColumn, out int checkRow, out int checkColumn, out bool isEnd, out GSeatPass dir)
	{
		
		checkRow = nRow;
		checkColumn = nColumn;
		isEnd = false;
		dir = GSeatPass.None;
		
		bool searching = true;
		int tempRow = nRow;
		int tempColumn = nColumn;
		while(searching) {
			{
				for(int i = 0; i < 2; i++) {
					int row = tempRow - 1;
					
					// Reaching row -1 ends the search with no hit.
					if(row < 0) {
						return;
					}
					
					int column;
					
					bool flag = true;
					
					if(i == 0) {
						column = tempColumn - 1;
						dir = GSeatPass.UpLeft;
					} else {
						column = tempColumn + 1;
						dir = GSeatPass.UpRight;
					}
					
					// An out-of-range column leaves flag true, so the next test skips that side.
					if(column >= 0 && column < GData.columns) {
						
						// A neighbour that can drop straight into its own column is not pulled
						// diagonally.
						flag = CanUpRightOrLeftDown(row, column);
						
					}
					if(column >= 0 && column < GData.columns && !flag) {
						Transform seen = MgrGame.Instance.seats[row][column];
						
						if(seen != null) {
							GSeatProperty sp = MgrGame.Instance.GetSeatProperty(tempRow, tempColumn);
							GSeatPass pass1 = sp.SeatPass;
							GSeatProperty sp1 = MgrGame.Instance.GetSeatProperty(row, column);
							GSeatPass pass2 = sp1.SeatPass;
							
							List<GIElement> eList = GUtils.getTransedElements(row, column);
							
							// The diagonal pass test uses the searched cell's pass first and the
							// neighbour's pass second.
							bool flag1 = GUtils.canBlankThroughXieXiang(pass1, pass2, dir);
							if(flag1 && eList.Count > 0 && eList[0].transed && !eList[0].isLogicLock) {
								checkRow = row;
								checkColumn = column;
								isEnd = true;
								return;
							}
						}
					}
				}
			}
			
			// dir is cleared after a row with no hit, so it is None when the search runs out.
			dir = GSeatPass.None;
			
			tempRow++;
			if(tempRow > baseRow) {
				searching = false;
			}
		}
		return;
		
	}

	/// <summary>
	/// Runs Transfer's per-seat logic for a single column, without reporting whether anything moved
	/// and without the door flag.
	/// </summary>
	public static void ColumnGravityTransfer(int SColumn)
	{
		if (!MgrGame.Instance.isElementVanished) {
			return;
		}

		for (int row = 9; row >= 0; row--) {
			int column = SColumn;
			Transform seatTrans = MgrGame.Instance.seats[row][column];

			if(seatTrans != null) {
				bool canFillin = GUtils.IsCanFillInPos(row, column);

				List<Vector2> posInfo = new List<Vector2>();

				if(canFillin) {
					List<GIElement> allElement = GUtils.getTransedElements(row, column);

					if(allElement.Count > 0 && !allElement[0].isLogicLock) {
						if(Mathf.Abs(allElement[0].transform.position.y - seatTrans.position.y) > 0.6f) {
							Vector2 posTarget = new Vector2(row, column);

							posInfo.Add(posTarget);
							posInfo.Add(posTarget);
						}
					}
				} else {
					bool isExistsDeposit = MgrGame.Instance.GetSeatProperty(row, column).deposit;

					if(isExistsDeposit) {
						Transform doorTransTemp;
						bool isHaveToDoorTemp = GUtils.IsHaveToDoorInPos(ref row, ref column, out doorTransTemp);
						if (!isHaveToDoorTemp)
						{
							List<GIElement> allElement = GUtils.getTransedElements(row, column);
							if(allElement.Count == 0) {
								GetGravityTransPosOneByOne(ref row, ref column, out posInfo);
							}
						}
					}
				}

				if(posInfo.Count > 1) {
					int rowFrom = (int)posInfo[posInfo.Count - 2].x;
					int columnFrom = (int)posInfo[posInfo.Count - 2].y;
					int rowTo = (int)posInfo[posInfo.Count - 1].x;
					int columnTo = (int)posInfo[posInfo.Count - 1].y;

					List<GIElement> movingElements = GUtils.getTransedElements(rowFrom, columnFrom);

					if(movingElements.Count > 0 && !movingElements[0].isLogicLock) {
						for(int i = 0; i < movingElements.Count; i++) {
							GIElement ele = movingElements[i];
							ele.DeleteElement();
							MgrGame.Instance.AddGElement(rowTo, columnTo, ele);

							ele.isLock = true;
							ele.isLogicLock = true;
							if (ele.GetComponent<Renderer>() && ele.milk == null && !ele.GetComponent<Renderer>().enabled)
							{
								ele.GetComponent<Renderer>().enabled = true;
							}
							float flyTime = 0;
							ele.EnterSpineAddToScene(ele, flyTime, posInfo, false);
						}
					}
				}
			}
		}
	}
}
