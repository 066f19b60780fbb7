/*
 * Stores player progress and settings in PlayerPrefs, with nothing held in memory. A singleton
 * exposes coins, stars, level and stage as properties, and each read or write goes straight to
 * PlayerPrefs. Static helpers cover hearts, per-level best stars, win and loss counts, furthest
 * level and stage reached, ad and prompt flags, pet item unlocks and potion counts. The heart,
 * coin and star setters clamp negative values to zero and then ask SaUIMgr.Current to refresh the
 * matching part of the UI. Many keys are built by joining stage, level or pet names into one
 * string.
 */
using UnityEngine;

/// <summary>
/// UI数据管理器。 采用单例方式
/// </summary>
public class UIUserDatasMgr
{
    /// <summary>
    /// The instance holds no fields, so all state lives in PlayerPrefs.
    /// </summary>
    private static UIUserDatasMgr instance;

    //单例模式
    public static UIUserDatasMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new UIUserDatasMgr();
        }
        return instance;
    }

    /// <summary>
    /// Writing through this property skips SetCoin's clamping and UI refresh.
    /// </summary>
    public int Coins
    {
        get { return PlayerPrefs.GetInt("keyCoins", 0); }
        set { PlayerPrefs.SetInt("keyCoins", value); }
    }

    public int Stars
    {
        get { return PlayerPrefs.GetInt("keyStar", 0); }
        set { PlayerPrefs.SetInt("keyStar", value); }
    }

    /// <summary>
    /// This is the level within the current stage and defaults to 1. It is combined with Stage to
    /// get an overall index.
    /// </summary>
    public int Level
    {
        get { return PlayerPrefs.GetInt("keyLevel", 1); }
        set { PlayerPrefs.SetInt("keyLevel", value); }
    }

    public int Stage
    {
        get { return PlayerPrefs.GetInt("keyStage", 1); }
        set { PlayerPrefs.SetInt("keyStage", value); }
    }

    // 心脂的数字
    public static void SetHeart(int num, bool limit = true)
    {
        // The key is read without a default, so no saved value means 0.
        int old = PlayerPrefs.GetInt("keyHearts");
        int max = 25;

        if (limit)
        {
            // The cap is the larger of 25 and the current count. From 10, asking for 40 gives 25;
            // from 30, asking for 40 keeps 30.
            num = Mathf.Min(num, Mathf.Max(old, max));
        }
        if (num < 0)
        {
            num = 0;
        }
        PlayerPrefs.SetInt("keyHearts", num);

        {
            // Mirrors the new heart count into SaRecovery.Current.Times.
            SaRecovery.Current.Times = num;
        }

        SaUIMgr.Current.RefreshUI(RefreshUIType.Hearts);        	
    }

    public static void SetCoin(int num, bool limit = true)
    {
        // Any limit argument is ignored here, so the cap below is not applied and only the lower
        // bound of zero holds.
        limit = false;
        int old = PlayerPrefs.GetInt("keyCoins");
        int max = 999999;

        if (limit)
        {
            num = Mathf.Min(num, Mathf.Max(old, max));
        }
        if (num < 0)
        {
            num = 0;
        }
        // The change is passed to the UI refresh: going from 100 to 150 sends 50, and spending
        // sends a negative value.
        int add = num - old;

        PlayerPrefs.SetInt("keyCoins", num);

        SaUIMgr.Current.RefreshUI(RefreshUIType.Coins, add);
    }

    public static void SetStar(int num)
    {
        if (num < 0)
        {
            num = 0;
        }
        PlayerPrefs.SetInt("keyStar", num);

        SaUIMgr.Current.RefreshUI(RefreshUIType.Stars);
    }

    public static void SetStarByLevel(int stage, int level, int num)
    {
        if (num < 0)
        {
            num = 0;
        }
        // Stars only go up. With 2 stored, a result of 1 changes nothing and triggers no refresh.
        int old = GetStarByLevel(stage, level);
        if (old < num)
        {
            // The key looks like "keyStage2keyLevel5" and must match the format used by
            // GetStarByLevel.
            string key = "keyStage" + stage + "keyLevel" + level;
            PlayerPrefs.SetInt(key, num);

            SaUIMgr.Current.RefreshUI(RefreshUIType.Stars);
        }
    }
    /// <summary>
    /// 设置关卡 级1-last levelIndex赢了几次
    /// </summary>
    /// <param name="levelIndex"></param>
    public static void SetLevelWinTimes(int levelIndex)
    {
        string key = "kLevelWinTimes" + levelIndex;
        int times = PlayerPrefs.GetInt(key, 0);
        times++;
        PlayerPrefs.SetInt(key, times);
    }
    /// <summary>
    /// 参数itid 获取关卡 级1-last levelIndex赢了几次
    /// </summary>
    /// <returns></returns>
    public static int GetLevelWinTimes()
    {
        // Uses a fixed 40 levels per stage, while getGameLevelActually uses
        // GetStageData.GetStageNum().
        int levelIndex = UIUserDatasMgr.GetInstance().Level + (UIUserDatasMgr.GetInstance().Stage - 1) * 40;

        string key = "kLevelWinTimes" + levelIndex;
        int times = PlayerPrefs.GetInt(key, 0);
        return times;
    }
    /// <summary>
    /// 设置关卡 级1-last levelIndex输了几次
    /// </summary>
    /// <param name="levelIndex"></param>
    public static void SetLevelLoseTimes(int levelIndex)
    {
        string key = "kLevelLoseTimes" + levelIndex;
        int times = PlayerPrefs.GetInt(key, 0);
        times++;
        PlayerPrefs.SetInt(key, times);
    }
    /// <summary>
    /// 参数itid 获取关卡 级1-last levelIndex输了几次
    /// </summary>
    /// <returns></returns>
    public static int GetLevelLoseTimes()
    {
        int levelIndex = UIUserDatasMgr.GetInstance().Level + (UIUserDatasMgr.GetInstance().Stage - 1) * 40;
        string key = "kLevelLoseTimes" + levelIndex;
        int times = PlayerPrefs.GetInt(key, 0);
        return times;
    }

    public static int GetStarByLevel(int stage, int level)
    {
        string key = "keyStage" + stage + "keyLevel" + level;
        return PlayerPrefs.GetInt(key, 0);
    }
    /// <summary>
    /// 关卡
    /// </summary>
    /// <param name="level"></param>
    public static void setMaxStageLevel(int level)
    {


        // The furthest level advances only when the finished level equals it and it is below the
        // total. With 7 stored, finishing 7 stores 8, and replaying 5 leaves 7.
        int keyLevel = PlayerPrefs.GetInt("keyLatestLevel", 1);
        if (level == keyLevel && level < GetStageData.GetTotalLevelNum())
        {
            keyLevel++;
            PlayerPrefs.SetInt("keyLatestLevel", keyLevel);
        }

    }
    public static int getMaxStageLevel()
    {

        return PlayerPrefs.GetInt("keyLatestLevel", 1);
    }

    public static void setMaxStage(int stage)
    {

        int keyStage = PlayerPrefs.GetInt("keyLatestStage", 1);

        // The furthest stage follows the same rule, capped by GetStageData.GetMaxStageNum().
        if (keyStage == stage && stage < GetStageData.GetMaxStageNum())
        {
            keyStage++;

            PlayerPrefs.SetInt("keyLatestStage", keyStage);
        }
    }
    public static int getMaxStage()
    {

        return PlayerPrefs.GetInt("keyLatestStage", 1);
    }

    /// <summary>
    /// 获取当前level全屏关闭后输入音乐状态
    /// </summary>
    /// <returns></returns>
    public static string getIsNowAudioReadOnly()
    {

        // Returns a string flag that is empty when it has never been set.
        return PlayerPrefs.GetString("kAudioDismiss", string.Empty);

    }

    /// <summary>
    /// 把true：表示关闭广告设置false
    /// </summary>
    /// <param name="isOrNo"></param>
    public static void setIsNowAudioReadOnlyFalse(string isOrNo)
    {

        PlayerPrefs.SetString("kAudioDismiss", isOrNo);
    }

    /// <summary>
    /// 广告播放次数
    /// </summary>
    /// <returns></returns>
    public static int getAdsPlayCount()
    {

        return PlayerPrefs.GetInt("kAdDPalyCount", 0);

    }

    /// <summary>
    /// 记录广告播放次数
    /// </summary>
    public static void setAdsPlayCount(int playCount)
    {

        PlayerPrefs.SetInt("kAdDPalyCount", playCount);
    }

    public static void setBuyCount(int playCount)
    {
        PlayerPrefs.SetInt("kBuyPalyCount", playCount);
    }
    public static int getBuyCount()
    {
        return PlayerPrefs.GetInt("kBuyPalyCount", 0);
    }
    /// <summary>
    /// 是否重置广告面板位置
    /// </summary>
    public static int getIsRefreshPanelPositon()
    {

        return PlayerPrefs.GetInt("kAdDismiss", 0);

    }

    /// <summary>
    /// 把0，1 表示是否重置广告面板位置。 
    /// </summary>
    /// <param name="isOrNo"></param>
    public static void setIsRefreshPanelPositon(int isOrNo)
    {

        PlayerPrefs.SetInt("kAdDismiss", isOrNo);
    }
    /// <summary>
    /// 是否显示广告 1：表示显示，0:表示不显示
    /// </summary>
    /// <returns></returns>
    public static int getIsAdIsOrNot()
    {
        return PlayerPrefs.GetInt("kAdIsOrNot", 0);
    }
    /// <summary>
    /// 1：表示显示，0:表示不显示
    /// </summary>
    /// <param name="isOr"></param>
    /// <returns></returns>
    public static void setIsAdIsOrNot(int isOr)
    {
        PlayerPrefs.SetInt("kAdIsOrNot", isOr);
    }

    /// <summary>
    /// 1.提示
    /// </summary>
    public static int getIsNeedPromptByTime()
    {
        return PlayerPrefs.GetInt("kPromptTimeTask", 1);
    }

    /// <summary>
    /// 设置提示不显示
    /// </summary>
    public static void setIsNeedPromptByTime(int isOr)
    {
        PlayerPrefs.SetInt("kPromptTimeTask", isOr);
    }

    public static int getIsNeedPromptByMove()
    {
        return PlayerPrefs.GetInt("kPromptMoveTask", 1);
    }
    /// <summary>
    /// 设置提示不显示
    /// </summary>
    public static void setIsNeedPromptByMove(int isOr)
    {
        PlayerPrefs.SetInt("kPromptMoveTask", isOr);
    }

    public static int GetCurUnlockItem(PetModel pet, GameItemModel item)
    {
        // The key joins the pet name and the item name. The stored value is the item's cost, so 0
        // means nothing has been saved.
        return PlayerPrefs.GetInt(pet.petName + item.name, 0);
    }

    public static void SetCurUnlockItem(PetModel pet, GameItemModel item)
    {
        PlayerPrefs.SetInt(pet.petName + item.name, item.cost);
    }

    public static float GetCurUnlockGameCategory(PetModel pet, GameCategoryModel gameCategory)
    {
        // The key joins the pet name and the category id. There is no default, so an unset key
        // reads as 0.
        return PlayerPrefs.GetFloat(pet.petName + gameCategory.id);
    }

    public static void SetCurUnlockGameCategory(PetModel pet, GameCategoryModel gameCategory, float num)
    {
        PlayerPrefs.SetFloat(pet.petName + gameCategory.id, num);
    }

    public static int GetGameCategoryId(PetModel pet)
    {
        return PlayerPrefs.GetInt(pet.petName + "curGameCategoryId", 1);
    }

    public static void SetGameCategoryId(PetModel pet, int index)
    {
        PlayerPrefs.SetInt(pet.petName + "curGameCategoryId", index);
    }

    public static int GetPotionCountByName(string name)
    {
        // The potion's name is used as its key.
        return PlayerPrefs.GetInt(name);
    }

    public static void SetPotionCountByName(string name, int count)
    {
        PlayerPrefs.SetInt(name, count);
    }

    public static int GetPotionCountById(int toolId)
    {
        // GetPotionById must return a potion, which needs UIDatasMgr.GetAllPotion to have run and
        // the id to exist; otherwise reading .name throws.
        PotionModel potion = UIDatasMgr.GetInstance().GetPotionById(toolId);
        return PlayerPrefs.GetInt(potion.name);
    }

    public static void SetPotionCountById(int toolId, int count)
    {
        PotionModel potion = UIDatasMgr.GetInstance().GetPotionById(toolId);
        PlayerPrefs.SetInt(potion.name, count);
    }
    /// <summary>
    /// 获取本次要显示的面板类型
    /// </summary>
    /// <returns></returns>
    public static int GetLevelPanelType()
    {
        return PlayerPrefs.GetInt("keyLevelPanelType", 0);
    }
    /// <summary>
    /// 设置本次要显示的面板类型
    /// </summary>
    /// <param name="levelPanelType"></param>
    public static void SetLevelPanelType(int levelPanelType)
    {
        PlayerPrefs.SetInt("keyLevelPanelType", levelPanelType);
    }
    /// <summary>
    /// 实际的关卡数1-100+
    /// </summary>
    /// <returns></returns>
    public static int getGameLevelActually()
    {
        // Stage 3 Level 2 with 40 levels per stage gives 2 + 2*40 = 82.
        return UIUserDatasMgr.GetInstance().Level + (UIUserDatasMgr.GetInstance().Stage - 1) * GetStageData.GetStageNum();
    }
    /// <summary>
    /// 获取Stage，level关卡是否第一次玩，以此判断游戏开始和结束界面内容
    /// </summary>
    /// <param name="Stage"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static int getIsFirstPlayLevel(int Stage, int level)
    {
        // Defaults to 1, which means first play until setIsFirstPlayLevel stores another value.
        return PlayerPrefs.GetInt("bFirstPlayLevelStage" + Stage + "level" + level, 1);
    }
    /// <summary>
    /// 设置Stage，level关卡是否第一次玩，以此判断游戏开始和结束界面内容
    /// </summary>
    /// <param name="Stage"></param>
    /// <param name="level"></param>
    /// <param name="isFirstPlay"></param>
    public static void setIsFirstPlayLevel(int Stage, int level, int isFirstPlay)
    {
        PlayerPrefs.SetInt("bFirstPlayLevelStage" + Stage + "level" + level, isFirstPlay);
    }
    /// <summary>
    /// 游戏玩的总次数
    /// </summary>
    /// <returns></returns>
    public static int getPlayGameTimes() {
        return PlayerPrefs.GetInt("playGameTimes", 0) ;
    }
    public static void setPlayGameTimes(int times)
    {
        PlayerPrefs.SetInt("playGameTimes", times);

    }
}
