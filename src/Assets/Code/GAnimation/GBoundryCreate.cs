/*
 * Builds frame pieces around board elements. For an element, GetObjTransFormInfo fills a grid with
 * every element of the same kind, CreateBlockBoundry finds the element's cell, and
 * CheckRoundNeedBoundryInfo marks sides lacking a same-kind neighbor. For each end of each open
 * side, isExistOutAngle and isExistInAngle choose an outer corner, an inner corner or a straight
 * piece. AddBlockBoundry or AddWaterBoundry turn that choice into piece indexes and positions,
 * checkCanAddBoudnry drops pieces already present at a spot, and CreateBoundry instantiates the
 * prefab for the element's kind under the given parent.
 */
using UnityEngine;

public partial class GBoundryCreate {

	/// <summary>
	/// Returns a grid in which each filled cell holds the same-kind element found at that cell. The
	/// kind is tested in the order seat, water, wood/ice/soil, honey, and an object matching none
	/// gets an empty grid. When two transforms map to the same cell, the later one wins.
	/// </summary>
	static public Transform[,] GetObjTransFormInfo(GameObject obj) {
		Transform [,] tranInfo = new Transform[GData.rows,GData.columns];
		
		if(obj.GetComponent<GSeatInfo>() != null) {
			//格子
			GameObject frameLayer = GameObject.Find("frameLayer");
			for(int i = 0; i < frameLayer.transform.childCount; ++i) {
				Transform tran = frameLayer.transform.GetChild(i);
				Vector3 vec = tran.position;
				int row,column;
				GUtils.CalcIndex(ref vec, out row, out column);
				tranInfo[row,column] = tran;
			}
			
		} else if(obj.GetComponent<GWater>() != null) {
			//水，采集,冰天,木头边框需要
			GameObject riverLayer = GameObject.Find("riverLayer");
			// riverLayer may be absent, in which case only water found on elementLayer is
			// recorded. Children named water are cells themselves; other children are groups whose
			// own children are cells.
			if(riverLayer != null) {
				for(int i = 0; i < riverLayer.transform.childCount; ++i) {
					Transform runNode = riverLayer.transform.GetChild(i);
					if(runNode.name == "water") {
						Vector3 vec = runNode.position;
						int row, column;
						GUtils.CalcIndex(ref vec, out row, out column);
						tranInfo[row, column] = runNode;
					} else {
						for(int n = 0; n < runNode.transform.childCount; ++n) {
							Transform runNode2 = runNode.transform.GetChild(n);
							Vector3 vec = runNode2.position;
							int row, column;
							GUtils.CalcIndex(ref vec, out row, out column);
							tranInfo[row, column] = runNode2;
						}    
					}
				}
			}
			GameObject elementLayer = GameObject.Find("elementLayer");
			for(int i = 0; i < elementLayer.transform.childCount; ++i) {
				Transform runNode = elementLayer.transform.GetChild(i);
				for(int n = 0; n < runNode.childCount; ++n) {
					Transform runNode2 = runNode.GetChild(n);
					if(runNode2.GetComponent<GWater>() != null) {
						Vector3 vec = runNode2.position;
						int row, column;
						GUtils.CalcIndex(ref vec, out row, out column);
						tranInfo[row, column] = runNode2;
					}
				}
			}
			
		} else if(obj.GetComponent<GWoodIceSoil>() != null){
			int type = obj.GetComponent<GWoodIceSoil>().type;
			// Only types above 1 collect neighbors. For type 0 or 1 the grid stays empty, so every
			// side counts as open.
			if(type > 1) {
				//冰天,木头关心周围
				GameObject elementLayer = GameObject.Find("elementLayer");
				for(int i = 0; i < elementLayer.transform.childCount; ++i) {
					Transform runNode = elementLayer.transform.GetChild(i);
					for(int n = 0; n < runNode.childCount; ++n) {
						Transform runNode2 = runNode.GetChild(n);
						GWoodIceSoil woodIce = runNode2.GetComponent<GWoodIceSoil>();
						if(woodIce && woodIce.type > 1) {
							Vector3 vec = runNode2.position;
							int row, column;
							GUtils.CalcIndex(ref vec, out row, out column);
							tranInfo[row, column] = runNode2;
						}
					}
				}
			}
		} else if(obj.GetComponent<GHoney>() != null) {
			//蜂蜜
			for(int i = 0; i < GData.rows; ++i) {
				for(int n = 0; n < GData.columns; ++n) {
					GIElement honey = GUtils.GetHoneyInPos(i, n);
					if(honey != null) {
						tranInfo[i, n] = honey.transform;
					}
				}
			}
		}
		return tranInfo;
	}
	

	/// <summary>
	/// Returns true when at least one side is open and the element's kind is 0 or 1. Kinds 2 and 3
	/// still get their sides checked, but no piece is made. A null obj or parent returns false
	/// before any lookup.
	/// </summary>
	static public bool CreateBlockBoundry(GameObject obj, GameObject parent)
    {
		bool isCreateBound = false;
		
		if(parent == null || obj == null) {
			return false;
		}
		
		Transform[, ] tranInfo = GetObjTransFormInfo(obj);
		
		Vector3 vec = obj.transform.position;
		int row;
		int column;
		GUtils.CalcIndex(ref vec, out row, out column);
		bool[] roundKnowInfo;
		
		CheckRoundNeedBoundryInfo(ref tranInfo, ref obj, ref row, ref column, out roundKnowInfo);
		
		// 创建需要添加的边框
		
		int type = GetCreateBoundryType(obj);
		for(int i = 0; i < 4; ++i)	{
			if(roundKnowInfo[i]) {
				//如果是 有外圈 则创建添加外圈。
				
				bool[] outAngle = isExistOutAngle(row, column, i, tranInfo, type);
				bool[] inAngle = isExistInAngle(row, column, i ,tranInfo, type);
				// For each end k, an outer corner wins over an inner corner, and a straight piece
				// (boundryType 2) is used when neither applies.
				if(type == 0) {
					for(int k = 0; k < 2; ++k) {
						if(outAngle[k]) {
							AddBlockBoundry(parent, vec, i, k, 0, obj);
						} else if(inAngle[k]) {
							AddBlockBoundry(parent, vec, i, k, 1, obj);
						} else {
							AddBlockBoundry(parent, vec, i, k, 2, obj);
						}
					}
				} else if(type == 1){
					//水目前特殊处理
					for(int k = 0; k < 2; ++k) {
						if(outAngle[k]) {
							AddWaterBoundry(parent, vec, i, k, 0, obj);
						} else if(inAngle[k]) {
							AddWaterBoundry(parent, vec, i, k, 1, obj);
						} else {
							AddWaterBoundry(parent, vec, i, k, 2, obj);
						}
					}
				}
				
				
				
				isCreateBound = (type == 0 || type == 1);
			}
		}
		
		return isCreateBound;
    }

	
	/// <summary>
	/// Refuses picId -1, and refuses any piece whose picture index already exists within 0.15 units
	/// on both x and y among parent's children. Two neighboring elements that add the same piece at
	/// a shared spot therefore create it only once. Every child of parent is expected to carry
	/// GBoundry.
	/// </summary>
	static public bool checkCanAddBoudnry(Vector3 pos, GameObject parent, int picId) {
		if(picId == -1) {
			return false;
		}
		for(int i = 0; i < parent.transform.childCount; ++i) {
			Transform tr = parent.transform.GetChild(i);
			Vector3 vec = tr.position;
			float range = 0.15f;
			
			if(Mathf.Abs(vec.x - pos.x) < range && Mathf.Abs(vec.y - pos.y) < range) {
				int index = tr.gameObject.GetComponent<GBoundry>().bIndex;
				if (picId == index) {
					return false;
				}
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// For map-style kinds, an outer corner (boundryType 0) needs three pieces with sub-indexes 0
	/// to 2. Inner corners and straight edges need one piece with sub-index 0. Each candidate is
	/// checked against existing pieces before it is created.
	/// </summary>
	static public void AddBlockBoundry(GameObject parent, Vector3 basePos, int lineIndex, int boundIndex, int boundryType, GameObject obj)
    {
		int type = GetCreateBoundryType(obj);
		if(boundryType == 0) {
			
			for (int i = 0; i < 3; i++) {
				int picIndex = 0;
				Vector3 pos = Vector3.zero;
				if(type == 0 ){
					GetMapBoundryPicIndexAndPos(basePos, lineIndex, boundIndex, i, boundryType, out picIndex, out pos);}
				else if(type == 1) {
					GetWaterBoundryPicIndexAndPos(basePos, lineIndex, boundIndex, i, boundryType, out picIndex, out pos);
				}

				bool isCanCreateCreateBoundry = checkCanAddBoudnry(pos, parent, picIndex);
				if(isCanCreateCreateBoundry) {
					CreateBoundry(parent, pos, picIndex, obj);
				}
			}
		} else {
			int picIndex = 0;
			Vector3 pos = Vector3.zero;
			if(type == 0) {
				GetMapBoundryPicIndexAndPos(basePos, lineIndex, boundIndex, 0, boundryType,out picIndex, out pos);
			} else if(type == 1) {
				GetWaterBoundryPicIndexAndPos(basePos, lineIndex, boundIndex, 0, boundryType, out picIndex, out pos);
			}
			bool isCanCreateCreateBoundry = checkCanAddBoudnry(pos, parent, picIndex);
			if(isCanCreateCreateBoundry) {
				CreateBoundry(parent, pos, picIndex, obj);
			}
			
		}
    }
	
	/// <summary>
	/// Follows the same flow as AddBlockBoundry, except that the three-piece case is the inner
	/// corner (boundryType 1), while outer corners and straight edges get one piece.
	/// </summary>
	static public void AddWaterBoundry(GameObject parent, Vector3 basePos, int lineIndex, int boundIndex, int boundryType, GameObject obj) {
		int type = GetCreateBoundryType(obj);
		if(boundryType == 1) {
			
			for (int i = 0; i < 3; i++) {
				int picIndex = 0;
				Vector3 pos = Vector3.zero;
				if(type == 0 ){
					GetMapBoundryPicIndexAndPos(basePos, lineIndex, boundIndex, i, boundryType, out picIndex, out pos);}
				else if(type == 1) {
					GetWaterBoundryPicIndexAndPos(basePos, lineIndex, boundIndex, i, boundryType, out picIndex, out pos);
				}
				
				bool isCanCreateCreateBoundry = checkCanAddBoudnry(pos, parent, picIndex);
				if(isCanCreateCreateBoundry) {
					CreateBoundry(parent, pos, picIndex, obj);
				}
			}
		} else {
			int picIndex = 0;
			Vector3 pos = Vector3.zero;
			if(type == 0) {
				GetMapBoundryPicIndexAndPos(basePos, lineIndex, boundIndex, 0, boundryType,out picIndex, out pos);
			} else if(type == 1) {
				GetWaterBoundryPicIndexAndPos(basePos, lineIndex, boundIndex, 0, boundryType, out picIndex, out pos);
			}
			bool isCanCreateCreateBoundry = checkCanAddBoudnry(pos, parent, picIndex);
			if(isCanCreateCreateBoundry) {
				CreateBoundry(parent, pos, picIndex, obj);
			}
			
		}
	}

	/// <summary>
	/// Kinds are water 1, wood/ice/soil 2, honey 3, and 0 for anything else; an object with several
	/// of these components gets the first match. The value also indexes MgrGame.boundryP in
	/// CreateBoundry.
	/// </summary>
	static public int GetCreateBoundryType (GameObject obj) {
		int type = 0;
		if(obj.GetComponent<GWater>() != null) {
			type = 1;
		} else if(obj.GetComponent<GWoodIceSoil>() != null) {
			type = 2;
		} else if(obj.GetComponent<GHoney>() != null) {
			type = 3;
		}
		return type;
	}

	/// <summary>
	/// Looks up the GameMgr object by name on each call and clones the prefab for the element's
	/// kind. The world position is set after parenting, so the parent's transform does not shift
	/// the piece.
	/// </summary>
	static public void CreateBoundry(GameObject parent, Vector3 postion, int picIndex, GameObject obj) {
		int type = GetCreateBoundryType (obj);
		GameObject gameMgrObj = GameObject.Find("GameMgr");
		GameObject boundryP = gameMgrObj.GetComponent<MgrGame>().boundryP[type];
		GameObject boundry = GameObject.Instantiate(boundryP);
		boundry.transform.parent = parent.transform;
		boundry.transform.position = postion;
		boundry.GetComponent<GBoundry>().InitBoundry(picIndex);
	}
	
	//检查周围是否可以创建元素边框（关联）
	static public void CheckRoundNeedBoundryInfo (ref Transform [,] blocks, ref GameObject obj, ref int row, ref int column, out bool[] roundInfo) {
		// A side is open (true) when the neighbor is off the board or its grid cell is empty;
		// valid cells are rows 0 to 9 and columns 0 to 8. For example, an element at row 0 always
		// has side 0 open.
		roundInfo = new bool[4];
		for (int i = 0; i < 4; ++i)
		{
			int tempRow = row;
			int tempColumn = column;
			if(i == 0) {
				//左
				tempRow -= 1;
			} else if(i == 1) {
				//右
				tempRow += 1;
			} else if(i == 2) {
				//下
				tempColumn -= 1;
			} else if(i == 3) {
				//上
				tempColumn += 1;
			}

			if(tempRow < 0 || tempRow > 9 || tempColumn < 0 || tempColumn > 8) {
				roundInfo[i] = true;
			} else {
				roundInfo[i] = (blocks [tempRow, tempColumn] == null);
			}
		}
	}
	
	/// <summary>
	/// For side index and end i, this checks the diagonal cell beyond that end of the side. An
	/// off-board diagonal never forms an inner corner.
	/// </summary>
	static public bool[] isExistInAngle (int row, int column, int index , Transform [,] blocks, int elementType) {
		//index  0左 1右 2下 3上
		bool[] inAngle = new bool[2];
		for(int i = 0; i < 2; ++i) {
			int tempRow = row;
			int tempColumn = column;
			if(index == 0) {
				tempRow -= 1;
				if(i == 0) {
					tempColumn -= 1;
				} else {
					tempColumn += 1;
				}
			} else if(index == 1) {
				tempRow += 1;
				if(i == 0) {
					tempColumn -= 1;
				} else {
					tempColumn += 1;
				}
			} else if(index == 2) {
				tempColumn -= 1;
				if(i == 0) {
					tempRow -= 1;
				} else {
					tempRow += 1;
				}
			} else if(index == 3) {
				tempColumn += 1;
				if(i == 0) {
					tempRow -= 1;
				} else {
					tempRow += 1;
				}
			}
			
			if(tempRow < 0 || tempRow > 9
			   || tempColumn < 0 || tempColumn > 8) {
				inAngle[i] = false;
			} else {
				// Water needs at least two of three cells filled: the diagonal and the two cells
				// beside it. When called for an open side, the cell across that side is empty, so
				// for side 0, end 0 at (4,4), both (3,3) and (4,3) must hold water.
				if(elementType == 1) {
					int count = 0;
					if(blocks[tempRow, tempColumn] != null) {
						count ++;
					}
					if(blocks[row, tempColumn] != null) {
						count ++;
					}
					if(blocks[tempRow, column] != null) {
						count ++;
					}
					inAngle[i] = (count >= 2);
				} else {
					// Other kinds form an inner corner whenever the diagonal cell is filled.
					inAngle[i] = (blocks[tempRow, tempColumn] != null);
				}
			}
		}
		
		return inAngle;
	}
	
	/// <summary>
	/// An end is an outer corner when both of two probe cells are empty or off the board. Which two
	/// cells are probed depends on the kind.
	/// </summary>
	static public bool[] isExistOutAngle (int row, int column, int index , Transform [,] blocks, int elementType) {
		bool[] outAngle = new bool[2];
		
		for(int i = 0; i < 2; ++i) {
			int tempRow = row;
			int tempColumn = column;
			int tempRow1 = row;
			int tempColumn1 = column;
			
			bool existAngle = false;
			bool existAngle1 = false;
			
			// Water probes the cell across the side and the cell beside the element toward that
			// end, ignoring the diagonal: side 0, end 0 at (4,4) checks (3,4) and (4,3). Other
			// kinds probe the cell beside the element toward that end and the diagonal: the same
			// case checks (4,3) and (3,3).
			if(elementType == 1) {
				//左上
				if(index == 0) {
					tempRow = row - 1;
					if(i == 0) {
						tempColumn1 = column - 1;
					} else {
						//左
						tempColumn1 = column + 1;
					}
				} else if(index == 1) {
					tempRow = row + 1;
					if(i == 0) {
						tempColumn1 = column - 1;
					} else {
						tempColumn1 = column + 1;
					}
				} else if(index == 2) {
					tempColumn = column - 1;
					if(i == 0) {
						tempRow1 = row - 1;
					} else {
						tempRow1 = row + 1;
					}
				} else if(index == 3) {
					tempColumn = column + 1;
					if(i == 0) {
						tempRow1 = row - 1;
					} else {
						tempRow1 = row + 1;
					}
				}
			} else {
				//左上
				if(index == 0) {
					tempRow1 = row - 1;
					if(i == 0) {
						tempColumn = column - 1;
						
						tempColumn1 = column - 1;
					} else {
						//左
						tempColumn = column + 1;
						
						tempColumn1 = column + 1;
					}
				} else if(index == 1) {
					tempRow1 = row + 1;
					if(i == 0) {
						tempColumn = column - 1;
						
						tempColumn1 = column - 1;
					} else {
						tempColumn = column + 1;
						
						tempColumn1 = column + 1;
					}
				} else if(index == 2) {
					tempColumn1 = column - 1;
					if(i == 0) {
						tempRow = row - 1;
						
						tempRow1 = row - 1;
					} else {
						tempRow = row + 1;
						
						tempRow1 = row + 1;
					}
				} else if(index == 3) {
					tempColumn1 = column + 1;
					if(i == 0) {
						tempRow = row - 1;
						
						tempRow1 = row - 1;
					} else {
						tempRow = row + 1;
						tempRow1 = row + 1;
					}
				}
			}
			
			// Out-of-range probes leave their flag false, so the board edge counts as empty.
			if(tempRow >=0 && tempRow <= 9 && tempColumn >= 0 && tempColumn <= 8) {
				existAngle = (blocks[tempRow, tempColumn] != null);
			}
			
			if(tempRow1 >=0 && tempRow1 <= 9 && tempColumn1 >= 0 && tempColumn1 <= 8) {
				existAngle1 = (blocks[tempRow1, tempColumn1] != null);
			}
			
			
			if(!existAngle && !existAngle1) {
				outAngle[i] = true;
			}
		}
		return outAngle;
	}
		
	// 检测是否在坐标位置点上
	static public void CheckGameObjectPosition(GameObject obj) {
		// Snaps obj to the base position of the cell its current position maps to, keeping its own
		// z.
		Vector3[,] posInfo;
		GUtils.InitBasePos(out posInfo);
		Vector3 vec = obj.transform.position;
		int row;
		int column;
		GUtils.CalcIndex(ref vec, out row, out column);
		obj.transform.position = new Vector3(posInfo[row,column].x, posInfo[row,column].y, obj.transform.position.z);
	}
}
