/*
 * Holds data shapes for pets, game items, categories, potions, reborn tiers and level settings,
 * plus a lazily created singleton that reads them from JSON TextAssets under Resources/UI/Datas
 * using LitJson. Most loaders parse a file on their first call and cache the result, so later
 * calls and the id or name lookups work from memory. Those lookups scan the cached list and need
 * the matching loader to have run first. Level settings are the exception: they are read again on
 * every call. The singleton also tracks the potions used in the current level, and it picks reborn
 * rewards by tier from SaConst.rebornNO.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Filled by GetAllPetsDatas; the id comes from the "petId" key and petAddress from "petAdress".
/// </summary>
public class PetModel
{
    public int id;
    public string photo = string.Empty;
    public string petIcon = string.Empty;
    public string disabledIcon = string.Empty;
    public string pressedIcon = string.Empty;
    public string petName = string.Empty;
    public string petBirth = string.Empty;
    public string petSex = string.Empty;
    public string petAddress = string.Empty;
    public string table = string.Empty;
}
/// <summary>
/// The loader always assigns cost from the "cost" key, so the initializer of 1 does not survive
/// loading.
/// </summary>
public class GameItemModel
{
    public int id;
    public string name = string.Empty; 
    public int categoryId;    //奖池宠物食品类型
    public int subIndexInCategory;
    public int cost = 1;
    public int petId;

    public string icon = string.Empty;
    public string aniName = string.Empty;
    public string endAniName = string.Empty;
    /// <summary>
    /// 相应的categoryModel
    /// </summary>
    public GameCategoryModel categoryObj;
}

/// <summary>
/// No Equals or GetHashCode override is defined, so as a dictionary key in UIDatasMgr it matches by
/// reference; the cached instances from GetAllGameCategory are the ones that work as keys.
/// </summary>
public class GameCategoryModel
{
    public int id;
    public string name = string.Empty;
    public string icon = string.Empty;
    public string disabledIcon = string.Empty;
    public string aniName = string.Empty;
    public string bg = string.Empty;//添加游戏面板背景
}
public class PotionModel
{
    public int id;
    public string name = string.Empty;
    public string icon = string.Empty;
    public int price;
}
/// <summary>
/// Parsed from a level's getStyle strings: only the exact text "vanish" gives GotStyleVanish, and
/// anything else gives GotStyleCollect.
/// </summary>
public enum GotStyle
{
    GotStyleVanish,
    GotStyleCollect
}
/// <summary>
/// One row per reborn tier. itemBonus is read from "item1Bonus" and coin from "coins".
/// </summary>
public class RebornData
{
    public int rebornTimes;
    public int stepBonus;
    public int timeBonus;
    public int itemBonus;
    public int item2Bonus;
    public int coin;
}
/// <summary>
/// Immutable once built and holds two task slots, each with an id, a required count and a GotStyle.
/// </summary>
public class LevelBaseData
{
    public readonly int levelId;
    public readonly int needStep;
    public readonly int needSecond;

    public readonly int oneStarScore;
    public readonly int twoStarScore;
    public readonly int threeStarScore;

    public readonly int taskId1;
    public readonly int taskNeedNum1;
    public readonly int taskId2;
    public readonly int taskNeedNum2;
    public readonly GotStyle getStyle1;
    public readonly GotStyle getStyle2;
    public LevelBaseData(int levelId, int needStep, int needSecond, int oneStarScore, int twoStarScore, int threeStarScore, int taskId1, int taskNeedNum1, int taskId2, int taskNeedNum2, GotStyle getStyle1, GotStyle getStyle2)
    {
        this.levelId = levelId;
        this.needStep = needStep;
        this.needSecond = needSecond;
        this.oneStarScore = oneStarScore;
        this.twoStarScore = twoStarScore;
        this.threeStarScore = threeStarScore;
        this.taskId1 = taskId1;
        this.taskNeedNum1 = taskNeedNum1;
        this.taskId2 = taskId2;
        this.taskNeedNum2 = taskNeedNum2;
        this.getStyle1 = getStyle1;
        this.getStyle2 = getStyle2;
    }
}
/// <summary>
/// UI数据管理器。 采用单例方式
/// </summary>
public class UIDatasMgr
{
    /// <summary>
    /// Created on the first GetInstance call and kept in a static field for the rest of the
    /// process.
    /// </summary>
    private static UIDatasMgr instance;

    /// <summary>
    /// Stays null until GetAllGameCategory runs, and GetGameCategoryById reads it directly.
    /// </summary>
    private List<GameCategoryModel> allGameCategories;

    /// <summary>
    /// 复活数据
    /// </summary>
    private List<RebornData> allRebornData;

    /// <summary>
    /// 所有道具
    /// </summary>
    private List<PotionModel> allPotions;

    /// <summary>
    /// All Pets Datas Configing
    /// </summary>
    private List<PetModel> allPetDatas;

    /// <summary>
    /// 游戏kind
    /// </summary>
    private Dictionary<GameCategoryModel, List<GameItemModel>> allGameItems;

    /// <summary>
    /// 玩游戏使用到的道具
    /// </summary>
    private List<PotionModel> usePotionModel;

    //单例模式
    public static UIDatasMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new UIDatasMgr();
        }
        return instance;
    }

    //读取配置文件转换成GameCategoDatas
    public List<GameCategoryModel> GetAllGameCategory()
    {
        // The null check makes loading happen once. An empty or non-array file still leaves an
        // empty list cached, and it is not retried.
        if (allGameCategories == null)
        {
            allGameCategories = new List<GameCategoryModel>();

            // If the asset is missing, the cast yields null and reading .text throws a
            // NullReferenceException.
            TextAsset textAsset = (TextAsset)Resources.Load("UI/Datas/GameCategoryModel", typeof(TextAsset));
            string jsonConfigData = textAsset.text;

            if (jsonConfigData != null && jsonConfigData.Length > 0)
            {
                JsonData jsondata = JsonMapper.ToObject(jsonConfigData);
                if (jsondata.IsArray)
                {
                    for (int i = 0; i != jsondata.Count; i++)
                    {
                        JsonData cd = jsondata[i];

                        GameCategoryModel gameCategoryModel = new GameCategoryModel();

                        gameCategoryModel.id = JsonHelper.GetInt(cd, "id", 0);
                        gameCategoryModel.name = JsonHelper.GetString(cd, "name", null);

                        gameCategoryModel.icon = JsonHelper.GetString(cd, "icon", null);
                        gameCategoryModel.disabledIcon = JsonHelper.GetString(cd, "disabledIcon", null);
                        // The JSON keys differ from the field names: "ani" fills aniName and
                        // "background" fills bg.
                        gameCategoryModel.aniName = JsonHelper.GetString(cd, "ani", null);
                        gameCategoryModel.bg = JsonHelper.GetString(cd, "background", null);

                        allGameCategories.Add(gameCategoryModel);
                    }
                }
            }

        }
        return allGameCategories;
    }

    public GameCategoryModel GetGameCategoryById(int id)
    {
        // A linear scan that returns the first match on duplicate ids. It throws if
        // GetAllGameCategory has not run yet.
        for (int i = 0; i != allGameCategories.Count; i++)
        {
            if (allGameCategories[i].id == id)
                return allGameCategories[i];
        }
        return null;
    }

    public List<GameItemModel> GetAllGameItemsByCategory(GameCategoryModel category)
    {
        if (allGameItems == null)
        {
            allGameItems = new Dictionary<GameCategoryModel, List<GameItemModel>>();
        }

        // The first request for a category parses the whole GameItemModel file and keeps only that
        // category's rows, so each new category parses the file again.
        if (!allGameItems.ContainsKey(category))
        {
            // The entry is created before parsing, so a category with no matching items still
            // caches an empty list.
            allGameItems[category] = new List<GameItemModel>();

            TextAsset textAsset = (TextAsset)Resources.Load("UI/Datas/GameItemModel", typeof(TextAsset));
            string jsonConfigData = textAsset.text;

            if (jsonConfigData != null && jsonConfigData.Length > 0)
            {
                JsonData jsondata = JsonMapper.ToObject(jsonConfigData);
                if (jsondata.IsArray)
                {
                    for (int i = 0; i != jsondata.Count; i++)
                    {
                        JsonData cd = jsondata[i];

                        GameItemModel gameItemModel = new GameItemModel();

                        gameItemModel.categoryId = JsonHelper.GetInt(cd, "categoryId", 0);
                        gameItemModel.subIndexInCategory = JsonHelper.GetInt(cd, "subIndexInCategory", 0);
                        gameItemModel.name = JsonHelper.GetString(cd, "name", null);
                        gameItemModel.cost = JsonHelper.GetInt(cd, "cost", 0);
                        gameItemModel.icon = JsonHelper.GetString(cd, "icon", null);

                        gameItemModel.aniName = JsonHelper.GetString(cd, "ani", null);
                        gameItemModel.endAniName = JsonHelper.GetString(cd, "endAni", null);
                        // Needs the categories loaded. If an item's categoryId has no category,
                        // categoryObj is null and the next line throws.
                        gameItemModel.categoryObj = GetGameCategoryById(gameItemModel.categoryId);
                        // Items are added under the cached categoryObj key, so the caller must
                        // pass that same cached instance. If the caller passes a different object
                        // with the same id, the lookup on the next line fails because that key was
                        // never added.
                        if (gameItemModel.categoryObj.id == category.id)
                        {
                            allGameItems[gameItemModel.categoryObj].Add(gameItemModel);
                        }
                    }
                }
            }
        }
        return allGameItems[category];
    }

    public List<PetModel> GetAllPetsDatas()
    {
        if (allPetDatas == null)
        {
            allPetDatas = new List<PetModel>();

            TextAsset textAsset = (TextAsset)Resources.Load("UI/Datas/PetModel", typeof(TextAsset));
            string jsonConfigData = textAsset.text;

            if (jsonConfigData != null && jsonConfigData.Length > 0)
            {
                JsonData jsondata = JsonMapper.ToObject(jsonConfigData);
                if (jsondata.IsArray)
                {
                    for (int i = 0; i != jsondata.Count; i++)
                    {
                        JsonData cd = jsondata[i];

                        PetModel petModel = new PetModel();

                        // The JSON keys differ from the field names: "petId" fills id and "icon"
                        // fills petIcon.
                        petModel.id = JsonHelper.GetInt(cd, "petId", 0);
                        petModel.petName = JsonHelper.GetString(cd, "petName", null);
                        petModel.petSex = JsonHelper.GetString(cd, "petSex", null);
                        petModel.petBirth = JsonHelper.GetString(cd, "petBirth", null);
                        petModel.petAddress = JsonHelper.GetString(cd, "petAdress", null);
                        petModel.petIcon = JsonHelper.GetString(cd, "icon", null);
                        petModel.disabledIcon = JsonHelper.GetString(cd, "disabledIcon", null);
                        petModel.pressedIcon = JsonHelper.GetString(cd, "pressedIcon", null);
                        petModel.photo = JsonHelper.GetString(cd, "photo", null);
                        petModel.table = JsonHelper.GetString(cd, "table", null);
                        allPetDatas.Add(petModel);
                    }
                }
            }
        }
        return allPetDatas;
    }

    /// <summary>
    /// Requires GetAllPetsDatas to have run, since this reads allPetDatas without a null check.
    /// </summary>
    public PetModel GetPetDataById(int id)
    {
        for (int i = 0; i != allPetDatas.Count; i++)
        {
            if (allPetDatas[i].id == id)
                return allPetDatas[i];
        }
        return null;
    }

    /// <summary>
    /// Uses exact, case-sensitive string equality and returns the first pet with that name.
    /// </summary>
    public PetModel GetPetDataByName(string name)
    {
        for (int i = 0; i != allPetDatas.Count; i++)
        {
            if (allPetDatas[i].petName == name)
                return allPetDatas[i];
        }
        return null;
    }

    public int GetCurUnlockPet()
    {
        // Before any unlock is saved, this falls back to the first configured pet's id, so the pet
        // list must be loaded and non-empty.
        return PlayerPrefs.GetInt("UnlockPet", allPetDatas[0].id);
    }

    public void SetCurUnlockModel(PetModel pet)
    {
        PlayerPrefs.SetInt("UnlockPet", pet.id);
    }

    public int GetCurSelectPet()
    {
        return PlayerPrefs.GetInt("SelectPet", allPetDatas[0].id);
    }

    public void SetCurSelectModel(PetModel pet)
    {
        PlayerPrefs.SetInt("SelectPet", pet.id);
    }

    public int GetCurrentStep()
    {
        // There is no default argument, so an unset key reads as 0.
        return PlayerPrefs.GetInt("keyStep");
    }

    /// <summary>
    /// Fills the cache but returns nothing. GetPotionById returns null for every id until this has
    /// been called.
    /// </summary>
    public void GetAllPotion()
    {
        if (allPotions == null)
        {
            allPotions = new List<PotionModel>();

            TextAsset textAsset = (TextAsset)Resources.Load("UI/Datas/Potions", typeof(TextAsset));
            string jsonConfigData = textAsset.text;

            if (jsonConfigData != null && jsonConfigData.Length > 0)
            {
                JsonData jsondata = JsonMapper.ToObject(jsonConfigData);
                if (jsondata.IsArray)
                {
                    for (int i = 0; i != jsondata.Count; i++)
                    {
                        JsonData cd = jsondata[i];

                        PotionModel potionModle = new PotionModel();

                        potionModle.id = JsonHelper.GetInt(cd, "id", 0);
                        potionModle.name = JsonHelper.GetString(cd, "name", null);

                        potionModle.icon = JsonHelper.GetString(cd, "icon", null);

                        // The price key is capitalised as "Price" in the JSON.
                        potionModle.price = JsonHelper.GetInt(cd, "Price", 0);
                        allPotions.Add(potionModle);
                    }
                }
            }
        }
    }
    public PotionModel GetPotionById(int id)
    {
        // This lookup, unlike the pet and category ones, returns null when the potion list has not
        // been loaded.
        if (allPotions != null)
            for (int i = 0; i != allPotions.Count; i++)
            {
                if (allPotions[i].id == id)
                {
                    return allPotions[i];
                }
            }
        return null;
    }

    //读取相应关卡的配置数据
    public LevelBaseData GetLeveBaseDataByLevelId(int levelId)
    {
        // This is not cached. Every call loads and parses the file again, returns a new object for
        // the first row with a matching levelId, and returns null when no row matches.
        TextAsset textAsset = (TextAsset)Resources.Load("UI/Datas/LevelBaseData", typeof(TextAsset));
        string jsonConfigData = textAsset.text;
        if (jsonConfigData != null && jsonConfigData.Length > 0)
        {
            JsonData levelBasedata = JsonMapper.ToObject(jsonConfigData);
            if (levelBasedata.IsArray)
            {
                for (int i = 0; i != levelBasedata.Count; i++)
                {
                    JsonData levelData = levelBasedata[i];
                    if (JsonHelper.GetInt(levelData, "levelId", 0) == levelId)
                    {
                        int needStep = JsonHelper.GetInt(levelData, "needStep", 0);
                        int needSecond = JsonHelper.GetInt(levelData, "needSecond", 0);
                        int oneStarScore = JsonHelper.GetInt(levelData, "oneStarScore", 0);
                        int twoStarScore = JsonHelper.GetInt(levelData, "twoStarScore", 0);
                        int threeStarScore = JsonHelper.GetInt(levelData, "threeStarScore", 0);
                        int taskId1 = JsonHelper.GetInt(levelData, "taskId1", 0);
                        int taskNeedNum1 = JsonHelper.GetInt(levelData, "taskNeedNum1", 0);
                        int taskId2 = JsonHelper.GetInt(levelData, "taskId2", 0);
                        int taskNeedNum2 = JsonHelper.GetInt(levelData, "taskNeedNum2", 0);
                        string getStyle1_ = JsonHelper.GetString(levelData, "getStyle1", null);
                        // Both styles default to Collect and switch to Vanish only when the string
                        // is exactly "vanish".
                        GotStyle getStyle1 = GotStyle.GotStyleCollect;
                        GotStyle getStyle2 = GotStyle.GotStyleCollect;
                        if (getStyle1_ == "vanish")
                        {
                            getStyle1 = GotStyle.GotStyleVanish;
                        }
                        string getStyle2_ = JsonHelper.GetString(levelData, "getStyle2", null);
                        if (getStyle2_ == "vanish")
                        {
                            getStyle2 = GotStyle.GotStyleVanish;
                        }
                        return new LevelBaseData(levelId, needStep, needSecond, oneStarScore, twoStarScore, threeStarScore, taskId1, taskNeedNum1, taskId2, taskNeedNum2, getStyle1, getStyle2);
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// 获得当前关卡下使用道具
    /// </summary>
    /// <returns></returns>
    public List<PotionModel> GetUsePotion()
    {
        // Returns null until a potion is added. After ClearUsePotion it returns an empty list
        // instead.
        if (usePotionModel == null)
        {
            return null;
        }
        return usePotionModel;
    }
    /// <summary>
    /// 添加游戏中使用道具 根据id
    /// </summary>
    /// <param name="id"></param>
    public void AddPotionById(int id)
    {
        if (usePotionModel == null)
        {
            usePotionModel = new List<PotionModel>();
        }
        // Each call appends, so adding id 4 twice leaves two entries for it.
        PotionModel potion = UIDatasMgr.GetInstance().GetPotionById(id);
        usePotionModel.Add(potion);
    }
    /// <summary>
    /// 删除游戏过程中使用done道具根据id
    /// </summary>
    /// <param name="id"></param>
    public void DeletePotionById(int id)
    {
        if (usePotionModel == null)
        {
            return;
        }
        // Removes every match. Stepping i back re-checks the slot that shifted down, so [2,2,3]
        // with id 2 becomes [3] instead of skipping the second 2.
        for (int i = 0; i < usePotionModel.Count; i++)
        {
            if (usePotionModel[i].id == id)
            {
                usePotionModel.Remove(usePotionModel[i]);
                i--;
            }
        }
    }
    /// <summary>
    /// 删除游戏过程中使用的道具根据id
    /// </summary>
    /// <param name="id"></param>
    public void DeletePotionByIdOne(int id)
    {
        if (usePotionModel == null)
        {
            return;
        }
        // Removes only the first matching entry; for example, [2,2,3] with id 2 becomes [2,3].
        for (int i = 0; i < usePotionModel.Count; i++)
        {
            if (usePotionModel[i].id == id)
            {
                usePotionModel.Remove(usePotionModel[i]);
                break;
            }
        }
    }

    /// <summary>
    /// 清楚使用道具列表
    /// </summary>
    public void ClearUsePotion()
    {
        // Empties the list but keeps it non-null, so GetUsePotion then returns an empty list.
        if (usePotionModel != null)
        {
            usePotionModel.Clear();
        }
    }

    public List<RebornData> GetAllRebornData()
    {
        // Loaded once and cached; the reborn getters below call this on every use.
        if (allRebornData == null)
        {
            allRebornData = new List<RebornData>();

            TextAsset textAsset = (TextAsset)Resources.Load("UI/Datas/RebornData", typeof(TextAsset));
            string jsonConfigData = textAsset.text;

            if (jsonConfigData != null && jsonConfigData.Length > 0)
            {
                JsonData jsondata = JsonMapper.ToObject(jsonConfigData);
                if (jsondata.IsArray)
                {
                    for (int i = 0; i != jsondata.Count; i++)
                    {
                        JsonData cd = jsondata[i];

                        RebornData rebornData = new RebornData();

                        rebornData.rebornTimes = JsonHelper.GetInt(cd, "rebornTimes", 0);
                        rebornData.stepBonus = JsonHelper.GetInt(cd, "stepBonus", 0);
                        rebornData.timeBonus = JsonHelper.GetInt(cd, "timeBonus", 0);
                        rebornData.itemBonus = JsonHelper.GetInt(cd, "item1Bonus", 0);
                        rebornData.item2Bonus = JsonHelper.GetInt(cd, "item2Bonus", 0);
                        rebornData.coin = JsonHelper.GetInt(cd, "coins", 0);

                        allRebornData.Add(rebornData);
                    }
                }
            }
        }
        return allRebornData;
    }
    /// <summary>
    /// 获取道具奖励数
    /// </summary>
    /// <returns></returns>
    public int GetRebornItemBonus()
    {
        // Tier choice for item bonuses. With 3 rows, rebornNO 1 reads row 0, 2 reads row 1, and 3
        // or more reads the last row. rebornNO must be at least 1, or the index becomes -1.
        if (SaConst.rebornNO < GetAllRebornData().Count)
        {
            return GetAllRebornData()[SaConst.rebornNO - 1].itemBonus;
        }
        else
            return GetAllRebornData()[GetAllRebornData().Count - 1].itemBonus;

    }

    /// <summary>
    /// 获取道具奖励数
    /// </summary>
    /// <returns></returns>
    public int GetRebornItem2Bonus()
    {
        
        if (SaConst.rebornNO < GetAllRebornData().Count)
        {
            return GetAllRebornData()[SaConst.rebornNO - 1].item2Bonus;
        }
        else
            return GetAllRebornData()[GetAllRebornData().Count - 1].item2Bonus;
    }

    /// <summary>
    /// 复活货币数量
    /// </summary>
    /// <returns></returns>
    public int GetRebornCoin()
    {
        if (SaConst.rebornNO < GetAllRebornData().Count)
        {
            // Coins and times index by rebornNO directly. With 3 rows, 0 reads row 0, 1 reads row
            // 1, and 2 or more reads row 2.
            return GetAllRebornData()[SaConst.rebornNO].coin;
        }
        else
            return GetAllRebornData()[GetAllRebornData().Count - 1].coin;
    }

    public int GetRebornTimes()
    {
        if (SaConst.rebornNO < GetAllRebornData().Count)
        {
            return GetAllRebornData()[SaConst.rebornNO].rebornTimes;
        }
        else
            return GetAllRebornData()[GetAllRebornData().Count - 1].rebornTimes;
        
    }
    /// <summary>
    /// 返回关卡增加的步骤，或时间,
    /// </summary>
    public int GetRebornStepOrTime()
    {
        // Uses the stage's time-style flag for the current Level to choose between stepBonus and
        // timeBonus. The tiers are picked the same way as the item bonuses.
        if (!GetStageData.GetStageIsTimeStyle(UIUserDatasMgr.GetInstance().Level, false))
        {
            if (SaConst.rebornNO < GetAllRebornData().Count)
            {
                return GetAllRebornData()[SaConst.rebornNO - 1].stepBonus;
            }
            else
                return GetAllRebornData()[GetAllRebornData().Count - 1].stepBonus;
        }
        else
        {
            if (SaConst.rebornNO < GetAllRebornData().Count)
            {
                return GetAllRebornData()[SaConst.rebornNO - 1].timeBonus;
            }
            else
                return GetAllRebornData()[GetAllRebornData().Count - 1].timeBonus;
        }
    }
}
