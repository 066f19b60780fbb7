/*
 * Fills the board with element types chosen at random. At level start it fills empty deposit seats
 * with candies, other elements or butterflies, picking types so that no three of a kind line up.
 * During play it spawns at most one new element above each fill source whose cell needs filling,
 * and it spawns butterflies at their own entry seats. Board state comes from MgrGame.Instance
 * (elements, seats, seat properties) and from a LevelData. fillFlag is a shared static snapshot
 * that initFillFlag rebuilds before DoFillInit reads it. Types come from CreateElementIndex's
 * weighted draw, and CreateMaskBlockByFillPos puts mask blocks at the same one-cell offset above
 * fill sources where filled candies start.
 */
using UnityEngine;
using System.Collections.Generic;

public class GFillRand : GIFill
{
	/// <summary>
	/// Seats where butterflies may enter; DoFillButterFly reads each one's grid cell and DoFillInit
	/// passes them to GUtils.CanBornButterFly.
	/// </summary>
	public Transform[] butterflyFrom;
	/// <summary>
	/// Written by initFillFlag: -2 where the seat is null, -1 where the cell holds no GElement,
	/// otherwise that element's typeIndex; CreateFillIndex overwrites a cell with the type it
	/// picks.
	/// </summary>
	public static int[,] fillFlag = new int[GData.rows, GData.columns];//填充标记，-1为填充。其他为填充元素的类型

	/// <summary>
	/// Butterfly prefabs indexed by element type; DoFillInit picks only from the first five.
	/// </summary>
	public GameObject[] butterflyP;
    /// <summary>
    /// Position in LevelData.drinkJiageNum; it advances each time DoFillLine forces a type-7 fill,
    /// and it persists across calls.
    /// </summary>
    public int freshDrinkNum = 0;
    /// <summary>
    /// Number of fills since the last forced type-7 fill, compared against the current
    /// drinkJiageNum entry.
    /// </summary>
    public int freshEleNum = 0;

	/// <summary>
	/// Returns the typeIndex of the first element in the cell's stack that has a GElement, or -1
	/// when the list is null, empty or has no such element.
	/// </summary>
	public static int GetPosHaveFriutId(int row,int column)
	{
		List<GIElement> eList = MgrGame.Instance.elements[row][column];
		if(eList != null && eList.Count > 0)
		{
			for(int i=0;i < eList.Count; i++)
			{
				if(eList[i].GetComponent<GElement>() != null)
				{
					return eList[i].GetComponent<GElement>().typeIndex;
				}
			}
		}
		return -1;
	}	
	
	/// <summary>
	/// Converts each fill source's world position to grid indices, storing row in x and column in
	/// y, in fillFrom order.
	/// </summary>
	public override void GetFillPosInfo()
	{
		int fillLength = fillFrom.Length;
		fillPosInfo = new Vector2[fillLength];
		for(int i =0;i< fillLength ; i++)
		{
			Transform seat = fillFrom[i];
			Vector3 pos = seat.position;
			int row,column;			
			GUtils.CalcIndex(ref pos,out row, out column);
			fillPosInfo[i] = new Vector2((float)row,(float)column);
		}
	}
	
	/// <summary>
	/// Must run before DoFillInit reads fillFlag, because the array is static and would otherwise
	/// still describe the previous board.
	/// </summary>
	public static void initFillFlag()
	{
		for(int i =0 ; i < GData.rows;i++)
		{
			for(int j = 0 ; j < GData.columns; j++)
			{
				Transform seat = MgrGame.Instance.seats[i][j];
				if(seat == null)
				{
					fillFlag[i,j] = -2;
				}
				else
				{
					int index = GetPosHaveFriutId(i,j);	
					fillFlag[i,j] = index;
				}
			}
		}
	}
	
	/// <summary>
	/// True means the cell does not extend a run of index. Cells outside a 10-row by 9-column grid
	/// count as non-matching, as does any cell whose GElement type differs or that has none. It
	/// reads the live board, not fillFlag.
	/// </summary>
	public static bool canAddElement(int index,int row ,int column)
	{
		if(row < 0 || row > 9 || column < 0 || column > 8)
		{
        	return true;			
		}
        if(index == GetPosHaveFriutId(row,column))
		{
        	return false;			
		}

        return true;
	}

	/// <summary>
	/// Walks outward in all four directions in step, each direction stopping at its first
	/// non-matching cell or at the edge. vIndex and hIndex start at 1 for the cell itself and grow
	/// per matching neighbour. Example: same type at row-1 and row-2 gives vIndex 3, so false; one
	/// match above only gives 2, so true.
	/// </summary>
	public static bool CheckIndexCanUse(int index,int row,int column)
	{
		bool one = true ;
		int step = 0;
		bool up = true;
		bool down = true;
		bool left = true;
		bool right = true;
        int hIndex = 1;
        int vIndex = 1;
		while(one)
		{
            step++;
			int iRow = 0;
			if(up)
			{
				iRow = row - step;
				if(iRow >= 0)
				{
					if(canAddElement(index,iRow,column))
					{
						up = false;
					}
                    else
                    {
                        vIndex++;                    
                    }
				}
				else
				{
					up = false;
				}
			}
			iRow = 0;
			if(down)
			{
				iRow = row + step;
				if(iRow < GData.rows)
				{
					if(canAddElement(index,iRow,column))
					{
						down = false;
					}
                    else
                    {
                        vIndex++;                    
                    }
					
				}	
				else
				{
					down = false;
				}
			}
			
			int iColumn = 0 ;
			if(left)
			{
				iColumn = column - step;
				if(iColumn >= 0)
				{
					if(canAddElement(index,row,iColumn))
					{
						left = false;
					}
                    else
                    {
                        hIndex++;                    
                    }
				}
				else
				{
					left = false;
				}
			}
			iColumn = 0 ;
			if(right)
			{
				iColumn = column + step;
				if(iColumn < GData.columns)
				{
					if(canAddElement(index,row,iColumn))
					{
						right = false;
					}
                    else
                    {
                        hIndex++;                    
                    }
					
				}
				else
				{
					right = false;
				}
			}

			// The loop ends only once every direction has stopped.
			if(up == false && down == false && left == false && right == false)
			{
				one = false;
			}
		}
		if(hIndex > 2 || vIndex > 2)
		{
			return false;	
		}
		return true;
	}

	/// <summary>
	/// Draws an element type by weight; IDs in LevelData are 1-based, hence the -1 on return.
	/// </summary>
	public static int CreateElementIndex(bool isInit)
	{
		LevelData lData = GameObject.FindGameObjectWithTag("Stage").GetComponent<LevelData>();
		// Combined pool: createElementId followed by freshElementId, weighted by fEleProbability.
		int[] cIDArray = new int[lData.freshElementId.Length + lData.createElementId.Length];

		float[] jilv = lData.fEleProbability;	
		
		for(int i = 0;i< lData.createElementId.Length;i++)
		{
			cIDArray[i] = lData.createElementId[i];
		}
		int leng = lData.createElementId.Length;
		for(int i = 0;i< lData.freshElementId.Length;i++)
		{
			cIDArray[i+leng] = lData.freshElementId[i];
		}
		//如果初始化创建 只对createElementId随机
		if(isInit || cIDArray.Length == 0)
		{
			// An empty combined pool also falls back to the create pool, which is weighted by
			// cEleProbability.
			cIDArray = new int[lData.createElementId.Length];		
			cIDArray = lData.createElementId;
			jilv = lData.cEleProbability;
		}
		// With no weights, equal shares become cumulative thresholds: 4 IDs give a share of 25 and
		// thresholds 25, 50, 75, 100.
		if(jilv.Length == 0)
		{
			jilv = new float[cIDArray.Length];
			float share = 100f / cIDArray.Length;
			for(int i = 0;i < cIDArray.Length ;i++)
			{
				jilv[i] = (i+1) * share;
			}
		}
		else
		{
			// Given weights become running sums, so {30, 70} turns into {30, 100}.
			float[] allJi = new float[jilv.Length];
			for(int i = 0;i< jilv.Length;i++)
			{			
				for(int k = i;k >= 0 ;k--)
				{
					allJi[i] += jilv[k];
				}
			}		
			jilv = allJi;
		}		

		// The integer Range excludes 100, so the roll is 0 to 99 and the first threshold at or
		// above it picks the ID. With {30, 100} a roll of 45 selects the second ID; if no
		// threshold is reached, type 0 is returned.
		int random = Random.Range(0,100);

		for(int i = 0;i<jilv.Length;i++)
		{
			if(random <= jilv[i])
			{
				return cIDArray[i] - 1 ;				
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Redraws from the create pool until CheckIndexCanUse accepts the type, then records it in
	/// fillFlag.
	/// </summary>
	public static int CreateFillIndex(int row,int column)
	{
		int index = 0;
		bool can = true;
		while(can)
		{
			index = CreateElementIndex(true);
			if(CheckIndexCanUse(index,row,column) == false)
			{
				can = true;
			}
			else
			{
				can = false;
				fillFlag[row,column] = index;
			}
		}	
		return index;
	}
	
	/// <summary>
	/// Only cells flagged -1 whose seat has initDeposit set are filled.
	/// </summary>
	public override void DoFillInit(GameObject parent)
	{
		initFillFlag();
		for(int i =0 ; i < GData.rows ; i ++ )
		{
			for(int j = 0 ; j < GData.columns ; j++)
			{
				int index = fillFlag[i,j];
				if(index == -1)
				{
					bool isDeposit = false;
					Transform seat = MgrGame.Instance.seats[i][j];
					if(seat != null)
					{
						isDeposit = seat.GetComponent<GSeatInfo>().initDeposit;
					}
					if(isDeposit)
					{
						// A non-null spawn point from GUtils.CanBornButterFly puts a butterfly in
						// the cell instead of an element.
						Transform one = GUtils.CanBornButterFly(butterflyFrom,i,j);
						if(one == null)
						{
							int cId = CreateFillIndex(i,j);
							
							List<GIElement> eList = MgrGame.Instance.elements[i][j];
							// A GColorBox already in the cell fixes the type to its cIndex,
							// replacing the drawn one.
							if(eList.Count > 0 && eList[0].GetComponent<GColorBox>() != null)
							{
								cId = eList[0].GetComponent<GColorBox>().cIndex;								
							}
							
							if(cId < 6)//糖果
							{
								CreateCandy(parent,cId,i,j,false);
							}
                            else   //巧克力
							{
								GUtils.CreateElement(parent,cId,i,j,false,false);
							}
						}
						else
						{
							// The integer Range excludes 5, so one of the first five prefabs; the
							// same number is passed as the element type.
							int index1 = Random.Range(0,5);
							GameObject birdObj = GUtils.CreateElememtBasePerFabs(parent,butterflyP[index1],index1,i,j);	
							MgrGame.Instance.butterflyList.Add(birdObj.GetComponent<GButterfly>());		
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// An empty cell needs filling; a GWoodIceSoil on top, or any element flagged transed, blocks
	/// the fill.
	/// </summary>
	public bool NeedFill(List<GIElement> eList)
	{
		if(eList.Count > 0)
		{
			if(eList[0].GetComponent<GWoodIceSoil>() != null)
			{
				return false;
			}
			for(int i = 0;i< eList.Count;i++)
			{
				if(eList[i].transed == true)
				{
					return false;
				}
			}
			return true;
		}
		return true;
	}
	
	/// <summary>
	/// Returns true if any element was created; nothing is created while flowerBreakTrans is set.
	/// </summary>
	public override bool DoFillLine(GameObject parent)
	{		
        bool isCreate = false;
		if(MgrGame.Instance.flowerBreakTrans)
		{
			return isCreate;
		}		
		for(int i = 0 ;i < fillFrom.Length ; i++)
		{
            bool isBlosFru = false;
			Transform one = fillFrom[i];
			Vector3 pos = one.position;
			int row,column;
			GUtils.CalcIndex(ref pos,out row,out  column);
			List<GIElement> eList = MgrGame.Instance.elements[row][column];			
			
			bool isDeposit = MgrGame.Instance.GetSeatProperty(row,column).deposit;
			if(isDeposit && eList != null)
			{
				bool needFill = NeedFill(eList);
				if(needFill)
				{			
					isCreate = true;				
					int index = 0;
                    // Levels above 6 draw from the fresh pool; earlier levels take a scripted type
                    // from GetElemID, keyed by needStep minus MrgGameTask's totleCount.
                    if(GGlobeVarible.Instance.levelIndex > 6)
                    {
				        index = CreateElementIndex(false);
                    }
                    else
                    {			
                        int now = SaUIMgr.Current.lBaseData.needStep - MrgGameTask.Instance.totleCount;
						index = MgrGame.Instance.lData.GetElemID(now) - 1;
                    }
                    // For GameState 3 to 99 the type is replaced by a uniform pick from 0 to 5.
                    if(MgrGame.Instance.GameState > 2 && MgrGame.Instance.GameState < 100)
                    {
                        index = Random.Range(0,6);
                        if(index == 6)
                        {
                            index = 5;
                        }
                    }

                    LevelData LData = MgrGame.Instance.lData;
                    // Forces a type-7 fill after the current entry's number of fills. Example:
                    // with a first entry of 10, freshEleNum reaches 10 after ten fills, so the
                    // eleventh becomes type 7, the counter resets and the next entry applies. Once
                    // the entries run out, no more are forced.
                    if(LData.drinkJiageNum.Length > 0)
                    {
                        if(freshDrinkNum < LData.drinkJiageNum.Length)
                        {
                            int setNum = LData.drinkJiageNum[freshDrinkNum];
                            if(freshEleNum >= setNum)
                            {
                                index = 7;
                                freshEleNum = 0;
                                freshDrinkNum ++;
                            }
                            
                        }
                    }
					// Type-7 fills never become bombs. Once fillBombIndex reaches 3, each fill has
					// a freshBombP percent chance to become a bomb fruit of type 0 to 4, which
					// resets fillBombIndex.
					if(index != 7)
					{
						if(MgrGame.Instance.fillBombIndex >= 3)
						{
							int ran = Random.Range(0,100);
							if(ran < LData.freshBombP)
							{
								isBlosFru = true;
								MgrGame.Instance.fillBombIndex = 0;
								index = Random.Range(0,5);
							}
						}
					}
                    
					// Bomb fruits go through GUtils.CreateElement even when their type is below 6.
					if(index < 6 && !isBlosFru)//糖果
					{
						CreateCandy(parent,index,row,column,true);
					}
					else   //巧克力
					{
					    GUtils.CreateElement(parent,index,row,column,true,isBlosFru);
					}
                    // The type-7 fill is counted too, so freshEleNum is 1 right after one.
                    freshEleNum++;
				}
			}		
		}
        return isCreate;
	}
	
	/// <summary>
	/// Takes a candy from the pool, places it on the seat and registers it in the cell through
	/// AddGElement before any offset is applied.
	/// </summary>
	public static void CreateCandy(GameObject parent,int index,int row, int column,bool isFill)
	{
		Vector3 pos = MgrGame.Instance.seats[row][column].position;
		GameObject candy =  MgrGame.Instance.candyPool.GetObject();
		candy.transform.position = pos;
		candy.transform.parent = parent.transform;
		GIElement goElement = candy.GetComponent<GIElement>();
		goElement.gElement.InitElement(index);
		MgrGame.Instance.AddGElement(row,column,goElement);
		// Filled candies start one element length above the seat with the renderer off and the
		// "Mask" setting, the same spot where CreateMaskBlockByFillPos puts mask blocks; initial
		// candies use "Default".
		if(isFill)
		{
			Vector3 newpos = new Vector3(pos.x,pos.y+GData.eleLength,pos.z);
			candy.transform.position = newpos;
			if(candy.GetComponent<Renderer>())
			{
				candy.GetComponent<Renderer>().enabled = false;
			}
			GUtils.SetCandyMask(candy,"Mask");					
		}
		else
		{
			GUtils.SetCandyMask(candy,"Default");	
		}						
	}
	
	/// <summary>
	/// Spawns only while more butterflies remain to collect (level total minus getbFlyNum) than are
	/// on the board, fewer are on the board than there are spawn points, and fillBFIndex is at
	/// least 2.
	/// </summary>
	public override bool DoFillButterFly (GameObject parent)
	{
		bool isCreate = false;
		if(butterflyFrom.Length>0)
		{
			int count = GUtils.GetLevelLadyBirdNum() - MgrGame.Instance.getbFlyNum;
			int cList = MgrGame.Instance.butterflyList.Count;
			int tList = butterflyFrom.Length;
			bool isCan = count > cList;
			
			if(isCan && count > 0 && cList < tList && MgrGame.Instance.fillBFIndex >= 2)
			{
				for(int i = 0 ;i < butterflyFrom.Length;i++)
				{
					Vector3 pos = butterflyFrom[i].position;
					int row,column;
					GUtils.CalcIndex(ref pos,out row,out  column);
					
					bool canCreate = true;
					List<GIElement> ee = MgrGame.Instance.elements[row][column];
					if(ee.Count > 0)
					{
						// Spawn points whose top element is a bomb or lacks a GElement are
						// skipped.
						if(ee[0].isBomb || ee[0].GetComponent<GElement>() == null)
						{
							canCreate = false;
							continue;
						}
					}
					
					// Compared only with butterflies listed before this pass (cList), so a column
					// already holding one gets no new butterfly.
					for(int j = 0 ;j < cList ; j++)
					{
						GIElement fillb = MgrGame.Instance.butterflyList[j].transform.GetComponent<GIElement>();
						if(fillb.column == column)
						{
							canCreate = false;
							break;
						}
					}
					
					if(canCreate)
					{
						isCreate = true;
						if(ee.Count > 0)
						{
							// The element in the cell is broken before the butterfly takes its
							// place.
							ee[0].BrokeEffectProcess(ee[0]);
						}
						// The type drawn from the fresh pool also indexes butterflyP.
						int index1 = CreateElementIndex(false);	
						GameObject birdObj = GUtils.CreateElememtBasePerFabs(parent,butterflyP[index1],index1,row,column);
						GButterfly b = birdObj.GetComponent<GButterfly>();
						b.isNewFly = true;
						b.isRise = true;
						MgrGame.Instance.isResetButterflyRise = true;
						MgrGame.Instance.butterflyList.Add(b);
						// The butterfly starts one element length below its seat and moves up to
						// it over the time GUtils.GetmoveTime gives.
						Vector3 npos = birdObj.transform.position;
						Vector3 nnPos = new Vector3(npos.x,npos.y - GData.eleLength , npos.z);
						birdObj.transform.position = nnPos;
						float time = GUtils.GetmoveTime(nnPos,MgrGame.Instance.seats[row][column].position);
						birdObj.GetComponent<GIElement>().MoveToProcess(row,column,time,false);

						// count caps how many spawn in this pass; 5 needed with 2 collected allows
						// 3.
						count--;					
						if(count ==0)
						{
							break;
						}
					}					
				}
				
				// Runs whenever the guard passed, even if nothing spawned, and starts vanishing if
				// any group of three is found.
				GMapAnalysis.Instance.DoAnalysis(3);
				List<List<GIElement>> vList = GMapAnalysis.Instance.GetVanishElementByNum(3);	
				if(vList.Count > 0)
				{
					MgrGame.Instance.BeginVanish();
				}
			}
		} 
		return isCreate; 
	}
	
	public override void CreateMaskBlockByFillPos()
	{
		// Places one mask block per fill source under maskLayer.
		GameObject maskLayer = GameObject.Find("maskLayer");
		for(int i =0 ; i < fillFrom.Length;i++)
		{
			Transform one = fillFrom[i];
			Vector3 pos = one.position;
            
			GameObject MaskBlockGO = GameObject.Instantiate(MgrGame.Instance.maskBlockP);
            MaskBlockGO.transform.SetParent(maskLayer.transform, false);
			// The block keeps its own z after parenting; only x and y follow the fill source.
			Vector3 newPos = new Vector3(pos.x,pos.y + GData.eleLength,MaskBlockGO.transform.position.z);
			MaskBlockGO.transform.position = newPos;
		}
	}
}
