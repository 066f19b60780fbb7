using System.Collections.Generic;
using UnityEngine;

public class GetStageData
{

	/// <summary>
	/// Gets a value indicating whether this instance of the level is time style.
	/// </summary>
	/// <returns>The stage is time style.</returns>

	public static bool GetStageIsTimeStyle (int stageId, bool isInGame = false)
	{
		// Outside a game the stage row is loaded into the shared SaUIMgr.Current.lBaseData. In
		// game it is not reloaded, so stageId is ignored and the row already loaded is used.
		if (!isInGame) {
			SaUIMgr.Current.lBaseData = UIDatasMgr.GetInstance ().GetLeveBaseDataByLevelId (stageId);
		}
		// A stage is timed only when needSecond is above zero.
		return SaUIMgr.Current.lBaseData.needSecond > 0;
	}

	/// <summary>
	/// Gets the type of the tasks,Just Images
	/// </summary>
	/// <returns>The task pics.</returns>
	public static List<Sprite> GetTaskPics (int stageId, bool isInGame = false)
	{
		List<Sprite> taskPic = new List<Sprite> ();
		if (!isInGame) {
			SaUIMgr.Current.lBaseData = UIDatasMgr.GetInstance ().GetLeveBaseDataByLevelId (stageId);
		}
		// A task counts only when its need number is positive. The result has 0, 1 or 2 entries,
		// task 1 before task 2, matching GetTaskNeedNums and GetTaskNameByStageId.
		if (SaUIMgr.Current.lBaseData.taskNeedNum1 > 0) {
			// Task ids start at 1, so taskId1 = 1 reads taskSprite[0].
			int taskId = SaUIMgr.Current.lBaseData.taskId1 - 1;
			Sprite tempSprite = StageData.LevelInfo.taskSprite [taskId];
			taskPic.Add (tempSprite);
		}
		if (SaUIMgr.Current.lBaseData.taskNeedNum2 > 0) {
			int taskId = SaUIMgr.Current.lBaseData.taskId2 - 1;
			Sprite tempSprite = StageData.LevelInfo.taskSprite [taskId];
			taskPic.Add (tempSprite);
		}

		return taskPic;
	}

	/// <summary>
	/// Gets the type of the task need nums.
	/// </summary>
	/// <returns>The task need nums.</returns>
	public static List<int> GetTaskNeedNums (int stageId, bool isInGame = false)
	{
		List<int> numsList = new List<int> ();
		if (!isInGame) {
			SaUIMgr.Current.lBaseData = UIDatasMgr.GetInstance ().GetLeveBaseDataByLevelId (stageId);
		}
		if (SaUIMgr.Current.lBaseData.taskNeedNum1 > 0) {
			numsList.Add (SaUIMgr.Current.lBaseData.taskNeedNum1);
		}
		if (SaUIMgr.Current.lBaseData.taskNeedNum2 > 0) {
			numsList.Add (SaUIMgr.Current.lBaseData.taskNeedNum2);
		}
		return numsList;
	}

	/// <summary>
	/// Gets the type of the task style.
	/// </summary>
	/// <returns>The task style.</returns>
	public static List<GotStyle> GetTaskStyle (int stageId, bool isInGame)
	{
		if (!isInGame) {
			SaUIMgr.Current.lBaseData = UIDatasMgr.GetInstance ().GetLeveBaseDataByLevelId (stageId);
		}
		List<GotStyle> styleList = new List<GotStyle> ();
		// Both styles are always added, even for tasks with no need number. Index 0 may therefore
		// not match the first entry of the other task lists.
		styleList.Add (SaUIMgr.Current.lBaseData.getStyle1);
		styleList.Add (SaUIMgr.Current.lBaseData.getStyle2);
		return styleList;
	}

	/// <summary>
	/// Gets the stage number.
	/// </summary>
	/// <returns>The stage number.</returns>
	public static int GetStageNum ()
	{
		return 40;
	}

	public static int GetMaxStageNum ()
	{
		return 4;
	}

	public static int GetTotalLevelNum ()
	{
		// 40 stages * 2 = 80 levels.
		return GetStageNum () * 2;
	}

	public static List<string> GetTaskNameByStageId (int stageId, bool isInGame = false)
	{
		// Indexed by task id minus 1, so this order must follow the task ids. The 17 names cover
		// ids 1 to 17.
		string[] taskNameList = {
			"Carrots",
			"Peas",
			"Grapes",
			"Tomatoes",
			"Blueberries",
			"Flowers",
			"Icecreams",
			"Milk",
			"Unicorns",
			"Peanuts",
			"Bees",
			"Boxes",
			"Ladybirds",
			"Honeys",
			"Firecracker",
			"Grenade",
			"Cap"
		};
		if (!isInGame) {
			SaUIMgr.Current.lBaseData = UIDatasMgr.GetInstance ().GetLeveBaseDataByLevelId (stageId);
		}
		List<string> returnTaskNameList = new List<string> ();
		List<int> taskIdList = new List<int> ();
		if (SaUIMgr.Current.lBaseData.taskNeedNum1 > 0) {
			taskIdList.Add (SaUIMgr.Current.lBaseData.taskId1);
		}
		if (SaUIMgr.Current.lBaseData.taskNeedNum2 > 0) {
			taskIdList.Add (SaUIMgr.Current.lBaseData.taskId2);
		}
		for (int id = 0; id < taskIdList.Count; id++) {
			int taskId = taskIdList [id] - 1;
			string tempName = taskNameList [taskId];
			returnTaskNameList.Add (tempName);
		}
		return returnTaskNameList;
	}
}
