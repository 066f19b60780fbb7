/* GData.cs */
using LitJson;
using UnityEngine;

public class GData
{
    public const int rows = 10;
    public const int columns = 9;
    public const float pixelsPerUnit = 100.0f;

    public const int levelNum = 180;

    /// <summary>
    /// These arrays are static but not readonly, so any code can change their contents at runtime,
    /// and every reader sees the change.
    /// </summary>
    public static int[] bombEnergy = new[] { 2, 3, 4, 6 };
    public static string tutorialKey = "tutorial";
    public static int[] tutorialLeve = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 11, 16, 26, 31, 36, 41, 46, 51, 61, 71 };
    public static int[] tutorialIngLevelIndex = { 10, 20, 30, 32, 40, 50 };
    public static int[] moveTutorialLevel = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 31, 36, 41, 46, 51 };
    public static string propTutorialKey = "proptutorial";
    public const float eleLength = 0.64f;
    /// <summary>
    /// germAreaPos and germArea each hold four rows of two floats, so a row index from 0 to 3 is
    /// valid in both.
    /// </summary>
    public static float[,] germAreaPos = new[,] { { -0.55f, 4.75f }, { 0.55f, 4.75f }, { -1.6f, 4.65f }, { 1.6f, 4.65f } };
    public static float[,] germArea = new[,] { { 0.4f, 0.5f }, { 0.4f, 0.5f }, { 0.3f, 0.4f }, { 0.3f, 0.4f } };
    
    public const int MaxOrder = 100;

    /// <summary>
    /// Element task ids. GIElement.GetTaskId returns 0 by default, which matches none of these.
    /// </summary>
    public const int ZhenZiTaskID = 7;
    public const int DrinkTaskID = 8;
    public const int DwarfTaskID = 9;
    public const int GreenStoneTaskID = 10;
    public const int BeeTaskID = 11;
    public const int ColorBoxTaskID = 12;
    public const int ButterflyTaskID = 13;
    public const int HoneyTaskID = 14;

    /// <summary>
    /// UI icon ids are numbered apart from the task ids above. The colour box is task 12 but icon
    /// 11, so the two sets must not be swapped. GetTaskUiIconId also returns 0 by default.
    /// </summary>
    public const int ColorBoxTaskID_UI = 11;
    public const int ButterflyTaskID_UI = 16;
    public const int HoneyTaskID_UI = 21;

    public const int rainbowNeedEnegry = 12;
    public const float maxPosValue = 1000.0f;
    public const int orderAdd = 82;
    public const float downTime = 0.16f;
    public const float downTimeDis = 0.02f;

    // effect
    public const int SoundMoveFruit = 0;
    public const int SoundFruitVanishe = 1;
    public const int SoundFruitDown = 2;
    public const int SoundBomb1 = 3;
    public const int SoundBomb2 = 4;
    public const int SoundBomb3 = 5;
    public const int SoundFailure = 6;
    public const int SoundMagicBomb = 7;
    public const int SoundIceBroken = 8;
    public const int SoundLockBroken = 9;
    public const int SoundWoodBroken = 10;
    public const int SoundPropSpade = 11;
    public const int SoundShowTeeth = 12;
    public const int SoundWin = 13;
    public const int SoundTime = 14;
    public const int SoundButton = 15;
    public const int SoundBrokenForzen = 16;
    public const int SoundMissileFly = 17;
    public const int SoundMissileHitBoss = 18;
    public const int SoundPropMagicWand = 19;
    public const int SoundShowStar = 20;
    public const int SoundWinPrompt = 21;
    public const int SoundNoMove = 22;
    public const int SoundEndCreateBombFly = 23;
    public const int SoundRiverTrans = 24;
    public const int SoundCreateBomb = 25;
    public const int SoundGermDie = 26;
    public const int SoundRemainStep = 27;

    /// <summary>
    /// Combo1 to Combo9 are consecutive (28 to 36), so SoundCombo1 + n - 1 gives the nth combo
    /// sound. For example, n = 3 gives 30, which is SoundCombo3.
    /// </summary>
    public const int SoundCombo1 = 28;
    public const int SoundCombo2 = 29;
    public const int SoundCombo3 = 30;
    public const int SoundCombo4 = 31;
    public const int SoundCombo5 = 32;
    public const int SoundCombo6 = 33;
    public const int SoundCombo7 = 34;
    public const int SoundCombo8 = 35;
    public const int SoundCombo9 = 36;
    public const int SoundComboGood = 37;
    public const int SoundComboGreat = 38;
    public const int SoundComboOutstanding = 39;
    public const int SoundComboUnbelievable = 40;
    public const int SoundVanishe1 = 41;
    public const int SoundVanishe2 = 42;
    public const int SoundVanishe3 = 43;
}

[System.Serializable]
public struct GSeatProperty
{
    public bool deposit;
    public bool left;
    public bool top;
    public bool right;
    public bool bottom;
    /// <summary>
    /// Rebuilt from the four side flags on every read. top maps to Up and bottom to Down, and
    /// deposit is left out. With left and bottom set, the result is Left | Down; with none set, it
    /// is None.
    /// </summary>
    public GSeatPass SeatPass
    {
        get
        {
            GSeatPass pass = GSeatPass.None;
            if (left) pass |= GSeatPass.Left;
            if (top) pass |= GSeatPass.Up;
            if (right) pass |= GSeatPass.Right;
            if (bottom) pass |= GSeatPass.Down;
            return pass;
        }
    }
};

/// <summary>
/// Holds the current level and stage indices, both starting at 1, in one static instance. Instance
/// is not readonly, so it can be replaced.
/// </summary>
public class GGlobeVarible
{
    public int levelIndex = 1;
    public bool isShowTask = true; 
    public int stageIndex = 1;
    static public GGlobeVarible Instance = new GGlobeVarible();
}
