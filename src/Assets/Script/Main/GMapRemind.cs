/*
 * Finds hint moves. DoAnalysisRemind checks each candidate element for a same-type element one
 * move away whose move would form a line of three or more, and keeps the longest such line.
 * GetRemindData picks a target cell relative to an element, tries moving that cell's element one
 * step, and has CheckElementCanVanish simulate the move to collect the run it forms;
 * DoAnalysisRemind calls it for eight directions per element. GetSameLineThreeElement scans the
 * whole board for a simpler three-in-a-line move and stores it in MgrGame. Board state is read
 * from MgrGame.Instance; the only writes are to isFiveInLine, remindDir and remindList.
 */
using System.Collections.Generic;
using UnityEngine;

public class GMapRemind
{
	/// <summary>
	/// Shared instance; the class holds no other state.
	/// </summary>
	public static GMapRemind Instance = new GMapRemind();	
	
	/// <summary>
	/// Returns null when the target cell lies outside the 10 by 9 grid; otherwise it returns the
	/// longest run found, which is empty if none reaches three.
	/// </summary>
	private List<GIElement> GetRemindData(List<GIElement> vList, GIElement gElem,GSeatPass dir,out GSeatPass moveDir)
	{
		// Starting at 2 means only runs of three or more are kept.
		int tCount = 2;
		List<GIElement> rList = new List<GIElement>();
		moveDir = GSeatPass.None;
		int posX = gElem.row;
		int posY = gElem.column;
			
		// Diagonal directions look one row and one column away; straight ones look two cells along
		// the line.
		if(dir == GSeatPass.UpLeft)
		{
			posX--;
			posY -- ;
		}
		else if(dir == GSeatPass.DownLeft)
		{
			posX++;
			posY --;
		}
		else if(dir == GSeatPass.UpRight)
		{
			posX--;
			posY ++;
		}
		else if(dir == GSeatPass.DownRight)
		{
			posX++;
			posY ++;
		}
		else if(dir == GSeatPass.Up)
		{
			posX -= 2;
		}
		else if(dir == GSeatPass.Down)
		{
			posX += 2;
		}
		else if(dir == GSeatPass.Left)
		{
			posY -= 2;
		}
		else if(dir == GSeatPass.Right)
		{
			posY += 2;
		}

		if(posX <0 || posX > 9 || posY < 0 || posY > 8)
		{
			return null;
		}
		List<GIElement> posList = MgrGame.Instance.elements[posX][posY];
		if(posList != null && posList.Count > 0 && posList[0] != null)
		{
			GWoodIceSoil soil = posList[0].GetComponent<GWoodIceSoil>();
			// Cells topped by a type-1 GWoodIceSoil are skipped, both here and at the destination.
			if(soil == null || soil.type != 1)
			{
				GIElement goPos = posList[0].GetMoveElement();
				if(goPos != null && goPos.isBomb == false && goPos.exchanged)
				{				
					// The target element must be movable, not a bomb, exchangeable, absent from
					// vList, and the same type as gElem.
					if(isInList(goPos,vList) == false) 
					if(goPos.gElement && gElem.gElement && goPos.gElement.typeIndex == gElem.gElement.typeIndex)
					{
						for(int i =0;i < 2;i++)
						{
							// Tries the two directions GUtils.GetMoveDir gives for dir; only Up,
							// Down, Left and Right change the position.
							GSeatPass tDir = GUtils.GetMoveDir(dir,i);
							int row = posX;
							int column = posY;					
							
							Transform seat1 = MgrGame.Instance.seats[row][column];
							if(seat1 == null)
							{
								break;
							}					
							GSeatProperty gSpro1 = MgrGame.Instance.GetSeatProperty(row,column);
							GSeatPass sPass1 = gSpro1.SeatPass;		
							if(tDir == GSeatPass.Up)
							{
								row--;
							}
							else if(tDir == GSeatPass.Down)
							{
								row++;
							}
							else if(tDir == GSeatPass.Left)
							{
								column--;
							}
							else if(tDir == GSeatPass.Right)
							{
								column++;
							}

							Transform seat = MgrGame.Instance.seats[row][column];
							if(seat== null)
							{
								break;
							}
							List<GIElement> eSeat = MgrGame.Instance.elements[row][column];
							if(eSeat==null || eSeat.Count <= 0)
							{
								break;
							}
							GWoodIceSoil soilTubiao = eSeat[0].GetComponent<GWoodIceSoil>();
							if(soilTubiao != null && soilTubiao.type == 1)
							{
								break;
							}
							
							GSeatProperty gSPro = MgrGame.Instance.GetSeatProperty(row,column);
							GSeatPass sPass = gSPro.SeatPass;
							
							// canBlankThrough on both seats' passes must allow the step before the
							// run is measured.
							if(GUtils.canBlankThrough(sPass1,sPass,tDir))
							{				
								List<GIElement> tList = CheckElementCanVanish(goPos,row,column,tDir);	
								
								if(tList.Count > tCount)
								{
									tCount = tList.Count;
									rList = new List<GIElement>();
									for(int j =0 ;j<tList.Count;j++)
									{
										rList.Add(tList[j]);
									}
									moveDir = tDir;
								}
							}
						}
					}
				}
			}
		}	
		
		return rList;
	}
	
	/// <summary>
	/// Measures the runs elem would form at (row, column) after moving there along mDir. The scan
	/// back toward its old cell checks (row, column) itself on the first step, since that piece
	/// swaps into the old cell. Example: moving Down from (3,4) to (4,4), the upward scan checks
	/// (4,4), then (2,4). A row or column counts only at three or more, elem included, and the two
	/// are merged without duplicate positions.
	/// </summary>
	public List<GIElement> CheckElementCanVanish(GIElement elem, int row, int column,GSeatPass mDir)
	{
		GElement gElement = elem.transform.GetComponent<GElement>();
		
		List<GIElement> retList = new List<GIElement>();
		
		List<GIElement> rowList = new List<GIElement>();
		
		List<GIElement> columList = new List<GIElement>();
		
		bool isFind = true;
		int stepIndex = 0;
		bool OneVCanRemove = true;
		bool OneHCanRemove = true;
		bool TwoVCanRemove = true;
		bool TwoHCanRemove = true;
		
		columList.Add(elem);
		rowList.Add(elem);
		// Each of the four scans stops at the first cell GUtils.chenckElemCanAddVanisList rejects,
		// or at the grid edge.
		while(isFind)
		{
			stepIndex++;
			int toRow = 0;
			if(OneVCanRemove)
			{
				toRow = row - stepIndex;
				if(mDir == GSeatPass.Down && stepIndex == 1)
				{
					toRow = row;
				}				
				if(toRow>=0)//上
				{							
					GIElement mon =  GUtils.chenckElemCanAddVanisList(gElement,toRow,column);
					if(mon == null)
					{
						OneVCanRemove = false;
					}
					else
					{
						columList.Add(mon);
					}
				}
				else
				{
					OneVCanRemove = false;
				}
			}
			toRow = 0;
			if(TwoVCanRemove)
			{
				toRow = row + stepIndex;
				if(mDir == GSeatPass.Up && stepIndex == 1)
				{
					toRow = row;
				}				
				if(toRow < GData.rows)//下
				{			
					GIElement mon =  GUtils.chenckElemCanAddVanisList(gElement,toRow,column);				
					if(mon == null)
					{
						TwoVCanRemove = false;
					}
					else
					{
						columList.Add(mon);
					}		
				}	
				else
				{
					TwoVCanRemove = false;
				}
			}
			
			int	colum = 0 ;
			if(TwoHCanRemove)
			{
				colum = column - stepIndex;
				if(mDir == GSeatPass.Right && stepIndex == 1)
				{
					colum = column;
				}				
				if(colum >= 0)//左				
				{	
					GIElement mon =  GUtils.chenckElemCanAddVanisList(gElement,row,colum);					
					if(mon == null)				
					{
						TwoHCanRemove = false;
					}
					else
					{
						rowList.Add(mon);
					}
				}				
				else
				{
					TwoHCanRemove = false;
				}				
			}
			colum = 0 ;
			if(OneHCanRemove)
			{
				colum = column + stepIndex;
				if(mDir == GSeatPass.Left && stepIndex == 1)
				{
					colum = column;
				}				
				if(colum < GData.columns)//右
				{		
					GIElement mon =  GUtils.chenckElemCanAddVanisList(gElement,row,colum);
					if(mon == null)
					{
						OneHCanRemove = false;
					}
					else
					{
						rowList.Add(mon);
					}	
				}	
				else
				{
					OneHCanRemove = false;
				}
			}

			if(OneVCanRemove == false && TwoVCanRemove == false && TwoHCanRemove ==false && OneHCanRemove ==false)
			{
				isFind = false;
			}
		}
		if(rowList.Count > 2)
		{
			for(int i =0;i<rowList.Count;i++)
			{
				if(isInList(rowList[i],retList) == false)
				{			
					retList.Add(rowList[i]);					
				}				
			}
		}
		if(columList.Count > 2)
		{
			for(int i =0;i<columList.Count;i++)
			{	
				if(isInList(columList[i],retList) == false)
				{						
					retList.Add(columList[i]);
				}
			}
		}	
		return retList;
	}
	
	/// <summary>
	/// For each element whose cell is not topped by a type-1 GWoodIceSoil, tries all eight
	/// directions and keeps the longest run above two, with its move direction in reDir. Returns an
	/// empty list with None if no run is found.
	/// </summary>
	public List<GIElement> DoAnalysisRemind(List<GIElement> vList, out GSeatPass reDir)
	{		
		reDir = GSeatPass.None;
		List<GIElement> rList = new List<GIElement>();
		int tcount = 2;
		for(int i = 0; i < vList.Count; i ++)
		{
			GIElement goE = vList[i];
			List<GIElement> tList = MgrGame.Instance.elements[goE.row][goE.column];
            if(tList != null && tList.Count > 0)
            {
			    GWoodIceSoil soil = tList[0].GetComponent<GWoodIceSoil>();
    			if(soil == null || soil.type != 1)
    			{
    				for(int j = 0; j < 8; j++)
    				{
    					GSeatPass pDir = GSeatPass.UpLeft;
    					if(j==1)
    					{
    						pDir = GSeatPass.DownLeft;
    					}
    					else if(j==2)
    					{
    						pDir = GSeatPass.UpRight;
    					}
    					else if(j==3)
    					{
    						pDir = GSeatPass.DownRight;
    					}
    					else if(j==4)
    					{
    						pDir = GSeatPass.Up;
    					}
    					else if(j==5)
    					{
    						pDir = GSeatPass.Down;
    					}
    					else if(j==6)
    					{
    						pDir = GSeatPass.Left;
    					}
    					else if(j==7)
    					{
    						pDir = GSeatPass.Right;
    					}
    					
    					GSeatPass moveDir = GSeatPass.None;
    					List<GIElement> ttList = GetRemindData(vList,goE,pDir,out moveDir);
    					if(ttList != null && ttList.Count > tcount)
    					{
    						tcount = ttList.Count;					
    						rList = new List<GIElement>();
    						int jCount = 0;
    						// For runs longer than four, counts how many elements share the last
    						// one's row; four or more sets isFiveInLine, which is never cleared
    						// here.
    						int mXIndex = ttList[ttList.Count - 1].row;
    						for(int k =0;k<ttList.Count;k++)
    						{
    							rList.Add(ttList[k]);	
    							if(tcount > 4)						
								if(mXIndex == ttList[k].row)
								{
									jCount++;
								}
    						}		
    						reDir = moveDir;		
    						if(tcount > 4 && jCount > 3)
    						if(MgrGame.Instance.isFiveInLine == false)
    						{
    							MgrGame.Instance.isFiveInLine = true;
    						}					
    					}
    				}
                }
            }
		}
		
		return rList;
	}
	
	/// <summary>
	/// Matches by row and column, not by object identity.
	/// </summary>
	private bool isInList(GIElement elem,List<GIElement> eList)
	{
		for(int i = 0; i < eList.Count ; i++)
		{
			if(eList[i].row == elem.row && eList[i].column == elem.column)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Scans row by row and returns the first element whose one-step move lands between two
	/// same-type elements. For Up the pair is at (row-1, column-1) and (row-1, column+1); for Left
	/// it is at (row+1, column-1) and (row-1, column-1); Down and Right mirror these. On success it
	/// fills remindDir and remindList with the mover and the pair; otherwise it returns null.
	/// </summary>
	public GIElement GetSameLineThreeElement()
	{
		for(int i=0;i<GData.rows;i++)
		{
			for(int j=0;j<GData.columns;j++)
			{
				List<GIElement> eList = MgrGame.Instance.elements[i][j];
				if(eList != null && eList.Count > 0)
				{
					GWoodIceSoil soil = eList[0].GetComponent<GWoodIceSoil>();
					if(soil == null || soil.type != 1)
					{
						GIElement goEle = eList[0].GetMoveElement();
						if(goEle != null && goEle.isBomb == false && goEle.exchanged)
						{
							for(int j1 = 0; j1 < 4; j1++)
							{
								GSeatPass tDir = GSeatPass.Up;
								int hor1 = goEle.row - 1;
								int col1 = goEle.column - 1;
								int hor2 = goEle.row - 1;
								int col2 = goEle.column + 1;
								if(j1==1)
								{
									tDir = GSeatPass.Down;
									hor1 = goEle.row + 1;
									col1 = goEle.column - 1;
									hor2 = goEle.row + 1;
									col2 = goEle.column + 1;
								}
								else if(j1==2)
								{
									tDir = GSeatPass.Left;
									hor1 = goEle.row + 1;
									col1 = goEle.column - 1;
									hor2 = goEle.row - 1;
									col2 = goEle.column - 1;
								}
								else if(j1==3)
								{
									tDir = GSeatPass.Right;
									hor1 = goEle.row + 1;
									col1 = goEle.column + 1;
									hor2 = goEle.row - 1;
									col2 = goEle.column + 1;
								}
								
								// Both flanking cells must fall within a grid of 10 rows and 9
								// columns.
								if(hor1 <0 || hor1 > 9 || col1 < 0 || col1 > 8)
								{
									continue;
								}
								if(hor2 <0 || hor2 > 9 || col2 < 0 || col2 > 8)
								{
									continue;
								}
								
								int row1 = goEle.row;
								int column1 = goEle.column;
								int row2 = row1;
								int column2 = column1;
								
								GSeatProperty gSpro1 = MgrGame.Instance.GetSeatProperty(row1,column1);
								GSeatPass sPass1 = gSpro1.SeatPass;		
								if(tDir == GSeatPass.Up)
								{
									row2--;
								}
								else if(tDir == GSeatPass.Down)
								{
									row2++;
								}
								else if(tDir == GSeatPass.Left)
								{
									column2--;
								}
								else if(tDir == GSeatPass.Right)
								{
									column2++;
								}
								
								List<GIElement>  cList1 = MgrGame.Instance.elements[hor1][col1];
								List<GIElement>  cList2 = MgrGame.Instance.elements[hor2][col2];
								GIElement goPos1 = null;
								if(cList1 != null && cList1.Count > 0)
								{
									goPos1= cList1[0].GetMoveElement();
								}
								GIElement goPos2 = null;
								if(cList2 != null && cList2.Count > 0)
								{
									goPos2= cList2[0].GetMoveElement();
								}
								
								if(goPos1 != null && goPos2 != null && MgrGame.Instance.seats[row2][column2] != null)
								{
									List<GIElement>  cList = MgrGame.Instance.elements[row2][column2];								
									// The destination must hold an exchangeable element and allow
									// passage through canBlankThrough.
									if(cList != null && cList.Count > 0 && cList[0].exchanged)
									{
										GSeatProperty gSpro = MgrGame.Instance.GetSeatProperty(row2,column2);
										GSeatPass sPass = gSpro.SeatPass;		
										
										if(GUtils.canBlankThrough(sPass1,sPass,tDir))
										{
											GElement goCE1 = goPos1.GetComponent<GElement>();
											GElement goCE2 = goPos2.GetComponent<GElement>();		
											// Neither flanking element may be a bomb, and all
											// three must share one typeIndex.
											if(goPos1.isBomb == false && goPos2.isBomb == false && goEle.GetComponent<GElement>() != null)
											{
												int typeIndex = goEle.GetComponent<GElement>().typeIndex;
												if( goCE1 != null && typeIndex == goCE1.typeIndex && goCE2 != null && typeIndex==goCE2.typeIndex)
												{
													MgrGame.Instance.remindDir = tDir;
													MgrGame.Instance.remindList.Clear();
													MgrGame.Instance.remindList.Add(goEle);
													MgrGame.Instance.remindList.Add(goPos1);
													MgrGame.Instance.remindList.Add(goPos2);
													return goEle;
												}
											}
										}
									}
								}								
							}
						}
					}
				}
			}
		}
		return null;
	}	
}
