/*
 * Loads the game's static tables and the player's saved state, then answers lookups and derived
 * values from them. LoadData must run before any getter. It deserializes every table from JSON
 * resources, then either reads the five save files from the persistent Info folder or, when that
 * folder is absent, copies default resources and writes them out through SaveInfo. SaveInfo and
 * MakeCloudSaveInfo serialize the same five info objects, to local files or to one nested JSON
 * string, and LoadByCloudData restores them and saves locally. Several getters index an info list
 * and its data list by the same id, so paired lists must keep matching order.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using System;

public class DataManager
{
    /// <summary>
    /// Shared access point, assigned by the constructor.
    /// </summary>
    public static DataManager Instance;

    /// <summary>
    /// Reused by MakeCloudSaveInfo, which overwrites all five strings on each call.
    /// </summary>
    public CloudSaveInfo cloudInfo;
    //Data
    List<UnitData> unitDataList;
    /// <summary>
    /// Static tables, filled by LoadData and only read elsewhere in this class.
    /// </summary>
    List<SkillData> skillDataList;
    List<UpgradeData> upgradeDataList;
    List<UpgradeFormulaData> upgradeFormulaDataList;
    List<StageData> stageDataList;
    List<StageThemeFormulaData> stageThemeFormulaDataList;
    List<StageRewardData> stageRewardDataList;
    List<AchievementsData> achievementsDataList;
    List<ColonyData> colonyDataList;
    List<ItemData> itemDataList;
    List<SynevanData> synevanDataList;
    List<HelpData> helpDataList;

    //Info
    public UserInfo userInfo;
    /// <summary>
    /// Player state that LoadData, LoadByCloudData and SaveInfo move between memory, local files
    /// and cloud strings.
    /// </summary>
    public List<UpgradeInfo> upgradeInfoList;
    public List<ColonyInfo> colonyInfoList;
    public List<AchievementsInfo> achieveInfoList;
    public List<ItemInfo> itemInfoList;

    //util
    public bool isFirstStart;

    public DataManager()
    {
         // Only the first instance registers itself, so constructing another leaves Instance
         // pointing at the first.
         if(Instance == null) {
            Instance = this;
        }
        // Created up front so MakeCloudSaveInfo can write into it without creating one.
        cloudInfo = new CloudSaveInfo();
    } // end constructor

    #region 데이터 로드
    /// <summary>
    /// Fills every static table, then the player state; whether the Info directory exists decides
    /// between loading saved files and seeding defaults.
    /// </summary>
    public void LoadData()
    {
        // Resource paths omit the file extension, as Resources.Load expects.
        string dataStr = Resources.Load<TextAsset>("Data/upgrade_data").text;
        upgradeDataList = JsonConvert.DeserializeObject<List<UpgradeData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/upgrade_price_formula_data").text;
        upgradeFormulaDataList = JsonConvert.DeserializeObject<List<UpgradeFormulaData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/stage_data").text;
        stageDataList = JsonConvert.DeserializeObject<List<StageData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/stage_theme_formula_data").text;
        stageThemeFormulaDataList = JsonConvert.DeserializeObject<List<StageThemeFormulaData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/stage_reward_data").text;
        stageRewardDataList = JsonConvert.DeserializeObject<List<StageRewardData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/skill_data").text;
        skillDataList = JsonConvert.DeserializeObject<List<SkillData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/unit_data").text;
        unitDataList = JsonConvert.DeserializeObject<List<UnitData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/achievements_data").text;
        achievementsDataList = JsonConvert.DeserializeObject<List<AchievementsData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/colony_data").text;
        colonyDataList = JsonConvert.DeserializeObject<List<ColonyData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/item_data").text;
        itemDataList = JsonConvert.DeserializeObject<List<ItemData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/synevan_data").text;
        synevanDataList = JsonConvert.DeserializeObject<List<SynevanData>>(dataStr);
        dataStr = Resources.Load<TextAsset>("Data/help_data").text;
        helpDataList = JsonConvert.DeserializeObject<List<HelpData>>(dataStr);

        // Same folder that SaveInfo creates and writes to.
        string path = Application.persistentDataPath + "/" + "Info";
        if (Directory.Exists(path))//경로가 있는지 체크
        {
            string fileName = "user_info.json";
            string info_path = path + "/" + fileName;

            // Each file is loaded only if present; an absent file leaves its field unchanged,
            // which is null on a fresh instance.
            if (File.Exists(info_path))
            {
                Debug.Log("기존 유저");
                string str = File.ReadAllText(info_path);
                userInfo = JsonConvert.DeserializeObject<UserInfo>(str);
            }

            fileName = "user_upgrade_info.json";
            info_path = path + "/" + fileName;
            if (File.Exists(info_path))
            {
                string str = File.ReadAllText(info_path);
                upgradeInfoList = JsonConvert.DeserializeObject<List<UpgradeInfo>>(str);
            }

            fileName = "user_colony_info.json";
            info_path = path + "/" + fileName;
            if (File.Exists(info_path))
            {
                string str = File.ReadAllText(info_path);
                colonyInfoList = JsonConvert.DeserializeObject<List<ColonyInfo>>(str);
            }

            fileName = "user_item_info.json";
            info_path = path + "/" + fileName;
            if (File.Exists(info_path))
            {
                string str = File.ReadAllText(info_path);
                itemInfoList = JsonConvert.DeserializeObject<List<ItemInfo>>(str);
            }

            fileName = "user_achievements_info.json";
            info_path = path + "/" + fileName;
            if (File.Exists(info_path))
            {
                string str = File.ReadAllText(info_path);
                achieveInfoList = JsonConvert.DeserializeObject<List<AchievementsInfo>>(str);
            } // end inner if
        } // end outer if
        else
        {
            // Set only here and never cleared in this class.
            isFirstStart = true;

            // Defaults come from Data/BasicInfo and mirror the five save files one for one.
            dataStr = Resources.Load<TextAsset>("Data/BasicInfo/user_info").text;
            userInfo = JsonConvert.DeserializeObject<UserInfo>(dataStr);
            dataStr = Resources.Load<TextAsset>("Data/BasicInfo/user_upgrade_info").text;
            upgradeInfoList = JsonConvert.DeserializeObject<List<UpgradeInfo>>(dataStr);
            dataStr = Resources.Load<TextAsset>("Data/BasicInfo/user_colony_info").text;
            colonyInfoList = JsonConvert.DeserializeObject<List<ColonyInfo>>(dataStr);
            dataStr = Resources.Load<TextAsset>("Data/BasicInfo/user_item_info").text;
            itemInfoList = JsonConvert.DeserializeObject<List<ItemInfo>>(dataStr);
            dataStr = Resources.Load<TextAsset>("Data/BasicInfo/user_achievements_info").text;
            achieveInfoList = JsonConvert.DeserializeObject<List<AchievementsInfo>>(dataStr);

            // Example: year, month and day digits concatenated, so month 3 day 7 gives the year
            // digits followed by 0307.
            userInfo.daily_checker = Int32.Parse(string.Format("{0}{1:00}{2:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));

            // Creates the Info folder and writes the defaults, so the next launch takes the
            // saved-files branch.
            SaveInfo();
        } // end outer else
    } // end method
    #endregion

    #region 클라우드 저장 
    /// <summary>
    /// Stamps the save time, packs each info object as its own JSON string into cloudInfo, then
    /// serializes cloudInfo itself, so the result is JSON whose fields hold escaped JSON text.
    /// </summary>
    public string MakeCloudSaveInfo()
    {
        DateTime nowTime = DateTime.Now;
        // Parts are not zero-padded: 9:05:03 is written as 9:5:3.
        userInfo.last_save_time = string.Format("{0}/{1}/{2} {3}:{4}:{5}", nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour,nowTime.Minute, nowTime.Second);

        cloudInfo.user_info = JsonConvert.SerializeObject(userInfo);
        cloudInfo.upgrade_info = JsonConvert.SerializeObject(upgradeInfoList);
        cloudInfo.colony_info = JsonConvert.SerializeObject(colonyInfoList);
        cloudInfo.achievements_info = JsonConvert.SerializeObject(achieveInfoList);
        cloudInfo.item_info = JsonConvert.SerializeObject(itemInfoList);

        return JsonConvert.SerializeObject(cloudInfo);
    } // end method

    /// <summary>
    /// Reverses MakeCloudSaveInfo once the caller has unpacked the five strings; every info object
    /// is replaced wholesale.
    /// </summary>
    public void LoadByCloudData(string user, string upgrade, string colony, string item, string achieve)
    {
        userInfo = JsonConvert.DeserializeObject<UserInfo>(user);
        upgradeInfoList = JsonConvert.DeserializeObject<List<UpgradeInfo>>(upgrade);
        colonyInfoList = JsonConvert.DeserializeObject<List<ColonyInfo>>(colony);
        itemInfoList = JsonConvert.DeserializeObject<List<ItemInfo>>(item);
        achieveInfoList = JsonConvert.DeserializeObject<List<AchievementsInfo>>(achieve);

        // Stamping today means a DailyCheck later the same day does not reset the daily values
        // loaded from the cloud.
        userInfo.daily_checker = Int32.Parse(string.Format("{0}{1:00}{2:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
        // Persists the restored state locally so a restart reads the cloud copy.
        SaveInfo();
    }
    #endregion

    /// <summary>
    /// Maps T to its table by exact type comparison and returns the stored list itself, so caller
    /// changes affect later lookups; an unlisted T leaves list null and the cast returns null.
    /// </summary>
    public List<T> GetDataList<T>()
    {
        object list = null;
        if (typeof(T) == typeof(UpgradeData))
        {
            list = upgradeDataList;
        } // end if
        else if (typeof(T) == typeof(UpgradeFormulaData))
        {
            list = upgradeFormulaDataList;
        } // end else if
        else if (typeof(T) == typeof(StageData))
        {
            list = stageDataList;
        } // end else if
        else if (typeof(T) == typeof(StageThemeFormulaData))
        {
            list = stageThemeFormulaDataList;
        } // end else if
        else if (typeof(T) == typeof(StageRewardData))
        {
            list = stageRewardDataList;
        } // end else if
        else if (typeof(T) == typeof(SkillData))
        {
            list = skillDataList;
        } // end else if
        else if(typeof(T)== typeof(AchievementsData))
        {
            list = achievementsDataList;
        } // end else if
        else if(typeof(T) == typeof(ColonyData))
        {
            list = colonyDataList;
        } // end else if
        else if(typeof(T) == typeof(ItemData))
        {
            list = itemDataList;
        } // end else if
        else if (typeof(T) == typeof(SynevanData))
        {
            list = synevanDataList;
        } // end else if
        else if (typeof(T) == typeof(HelpData))
        {
            list = helpDataList;
        } // end else if
            return (List<T>)list;
    } // end method

    #region 콜로니 
    /// <summary>
    /// number is used as a list position, so colony numbers must match list order.
    /// </summary>
    public ColonyInfo GetColonyInfo(int number)
    {
        return colonyInfoList[number];
    }

    /// <summary>
    /// id is used as a list position, not matched against a field.
    /// </summary>
    public ColonyData GetColonyData(int id)
    {
        return colonyDataList[id];
    }
    #endregion

    /// <summary>
    /// Searches by the id field; no match yields UnitData's default value.
    /// </summary>
    public UnitData GetUnitData(int id)
    {
        return unitDataList.Find(x => x.id == id);
    } // end method

    #region 유저 스킬 계산식 관련
    public float GetAllyUnitUpgradeStatus(int theme)
    {
        int t = theme;

        // Themes 0 and 3 swap places: theme 0 selects tab_group_id 4, theme 3 selects 1, and theme
        // 1 selects 2.
        if (t == 0)
            t = 3;
        else if (t == 3)
            t = 0;

        // Of the rows with tab_group 1, takes the first whose tab_group_id is t + 1 and uses its
        // id as a position in both upgrade lists.
        int index = upgradeDataList.FindAll(x => x.tab_group == 1).Find(x => x.tab_group_id == t + 1).id;

        // Divides by 100 as a float: level 5 with increment 2 gives 10 / 100 = 0.1.
        return (upgradeInfoList[index].upgrade_level * upgradeDataList[index].increment_value) / 100f;
    } // end method

    /// <summary>
    /// Skill strength is the base ability plus level times increment, with one id indexing the
    /// upgrade info, upgrade data and skill lists; the int cast truncates, so 7.9 becomes 7.
    /// </summary>
    public int GetSkillCalculateValueByInt(int id)
    {
        return (int)(upgradeInfoList[id].upgrade_level * upgradeDataList[id].increment_value + skillDataList[id].ability);
    } // end method

    public float GetSkillCalculateValueByFloat(int id)
    {
        // Same sum as the int version, without truncation.
        return upgradeInfoList[id].upgrade_level * upgradeDataList[id].increment_value + skillDataList[id].ability;
    } // end method

    /// <summary>
    /// Turns an item's level and amount into one count, then scales it by the item's increment.
    /// </summary>
    public float GetItemCalculateValue(int id)
    {
        ItemInfo info = itemInfoList[id];
        int value = info.item_amount;
        // Level 3 fixes the count at 300; levels 2 and 1 add 150 and 50 to the amount; level 0
        // uses the amount alone, so level 2 with amount 30 gives 180.
        if (info.item_level == 3) value = 300; // 300*관련 증가수치
        else if (info.item_level == 2) value = 150 + value;
        else if (info.item_level == 1) value = 50 + value;

        // The same id indexes itemDataList, so both item lists must share order.
        return value * itemDataList[id].increment_value;
    } // end method

    public int GetCritacalRate() // 크리티컬 확률
    {
        // The tab-1 upgrade with tab_group_id 0 supplies the rate; its id indexes both upgrade
        // lists, and the product is truncated to int.
        int index = upgradeDataList.FindAll(x => x.tab_group == 1).Find(x => x.tab_group_id == 0).id;

        return (int)(upgradeInfoList[index].upgrade_level * upgradeDataList[index].increment_value);
    }
    #endregion

    public T GetData<T>(int index)
    {
        object obj = null;
        return (T)obj;
    } // end method

    /// <summary>
    /// Stamps last_save_time, ensures the Info folder exists, then overwrites each of the five
    /// files LoadData reads, replacing each file whole.
    /// </summary>
    public void SaveInfo()
    {
        DateTime nowTime = DateTime.Now;
      userInfo.last_save_time = string.Format("{0}/{1}/{2} {3}:{4}:{5}", nowTime.Year, nowTime.Month, nowTime.Day, nowTime.Hour,nowTime.Minute, nowTime.Second);

        string jsonStr = JsonConvert.SerializeObject(userInfo);
        string path = Application.persistentDataPath + "/" + "Info";
        Debug.Log(path);

        string fileName = "user_info.json";
        // Created on first save; LoadData takes the folder's presence to choose saved files over
        // defaults.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        } // end if
        string info_path = path + "/" + fileName;
        File.WriteAllText(info_path, jsonStr);

        jsonStr = JsonConvert.SerializeObject(upgradeInfoList);
        fileName = "user_upgrade_info.json";
        info_path = path + "/" + fileName;
        File.WriteAllText(info_path, jsonStr);

        jsonStr = JsonConvert.SerializeObject(colonyInfoList);
        fileName = "user_colony_info.json";
        info_path = path + "/" + fileName;
        File.WriteAllText(info_path, jsonStr);

        jsonStr = JsonConvert.SerializeObject(achieveInfoList);
        fileName = "user_achievements_info.json";
        info_path = path + "/" + fileName;
        File.WriteAllText(info_path, jsonStr);

        jsonStr = JsonConvert.SerializeObject(itemInfoList);
        fileName = "user_item_info.json";
        info_path = path + "/" + fileName;
        File.WriteAllText(info_path, jsonStr);
    } // end method 

    /// <summary>
    /// The date number is compared only for equality, so any change of day, forward or back,
    /// triggers a reset; the change stays in memory until the next SaveInfo.
    /// </summary>
    public void DailyCheck()
    {
        int today = Int32.Parse(string.Format("{0}{1:00}{2:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
        if (today != userInfo.daily_checker)
        {
            userInfo.daily_checker = today;
            ResetDailyUserInfo();
        }
    } // end method

    #region 스테이지 관련
    /// <summary>
    /// Builds unit ids for the stage whose stage_level equals stageNumber: each flag equal to 1
    /// adds one id, 100–103 village, 104–107 sea, 108–111 castle, 112–115 forest, in that order.
    /// </summary>
    public List<int> GetStageSpawnDataLow100(int stageNumber)
    {
        StageData data = stageDataList.Find(x => x.stage_level == stageNumber);

        List<int> unitIds = new List<int>();

        if (data.village_unit_00 == 1) unitIds.Add(100);
        if (data.village_unit_01 == 1) unitIds.Add(101);
        if (data.village_unit_02 == 1) unitIds.Add(102);
        if (data.village_unit_03 == 1) unitIds.Add(103);
        if (data.sea_unit_00 == 1) unitIds.Add(104);
        if (data.sea_unit_01 == 1) unitIds.Add(105);
        if (data.sea_unit_02 == 1) unitIds.Add(106);
        if (data.sea_unit_03 == 1) unitIds.Add(107);
        if (data.castle_unit_00 == 1) unitIds.Add(108);
        if (data.castle_unit_01 == 1) unitIds.Add(109);
        if (data.castle_unit_02 == 1) unitIds.Add(110);
        if (data.castle_unit_03 == 1) unitIds.Add(111);
        if (data.forest_unit_00 == 1) unitIds.Add(112);
        if (data.forest_unit_01 == 1) unitIds.Add(113);
        if (data.forest_unit_02 == 1) unitIds.Add(114);
        if (data.forest_unit_03 == 1) unitIds.Add(115);

        return unitIds;
    } // end method

    /// <summary>
    /// Picks an existing stage's spawn layout by divisibility of stageNumber.
    /// </summary>
    public List<int> GetStageSpawnDataHigh100(int stageNumber)
    {
        List<int> unitIds = new List<int>();
        // Entry 2's multiple is tested first, so a stage divisible by both multiples takes stage
        // 100's layout; with multiples 10 and 5, stage 120 uses stage 100, stage 115 uses a random
        // stage from 96 to 99, and stage 117 uses one of the six listed stages.
        if (stageNumber % Instance.stageThemeFormulaDataList[2].multiple == 0)
        {
            unitIds = GetStageSpawnDataLow100(100);
        }
        else if (stageNumber % Instance.stageThemeFormulaDataList[1].multiple == 0)
        {
            // Integer Random.Range excludes its upper bound, so stages 96 to 99 are possible.
            unitIds = GetStageSpawnDataLow100(UnityEngine.Random.Range(96, 100));
        }
        else
        {
            // Range(0, 6) gives an index from 0 to 5, covering all six stages evenly.
            int[] trash = new int[6] { 63, 75, 79, 84, 88, 92 };
            unitIds = GetStageSpawnDataLow100(trash[UnityEngine.Random.Range(0, 6)]);
        }

        return unitIds;
    } // end method
    #endregion

    #region 업적 관련
    /// <summary>
    /// Finds the colony whose reward is this unit (reward_kinds 1) and reports whether its info
    /// entry, taken at the colony's id as a position, has clear state 1.
    /// </summary>
    public bool GetColonyClearByUnit(int id)
    {
        ColonyData colony = colonyDataList.Find(x => x.reward_kinds == 1 && x.reward_value == id);

        if (colonyInfoList[colony.id].colony_clear_state == 1)
            return true;

        return false;
    }

    /// <summary>
    /// Same check for a skill reward, reward_kinds 2.
    /// </summary>
    public bool GetColonyClearBySkill(int id)
    {
        ColonyData colony = colonyDataList.Find(x => x.reward_kinds == 2 && x.reward_value == id);

        if (colonyInfoList[colony.id].colony_clear_state == 1)
            return true;

        return false;
    }

    public ItemInfo GetItemInfo(int id)
    {
        return itemInfoList[id];
    }

    /// <summary>
    /// Returns the tier at the group's achieved_index, or the last tier once every tier is done:
    /// with three tiers and index 3 it returns tiers[2]. groupId serves both as the group filter
    /// and as the position in achieveInfoList.
    /// </summary>
    public AchievementsData GetCurrentAchievementData(int groupId)
    {
        List<AchievementsData> tiers = achievementsDataList.FindAll(x => x.achievement_group_id == groupId);
        if (tiers.Count > achieveInfoList[groupId].achieved_index)
        {
            return tiers[achieveInfoList[groupId].achieved_index];
        } // end inner if

        return tiers[tiers.Count - 1];
    } // end method
    #endregion

    #region 아이템 관련
    /// <summary>
    /// Lists positions of items that can still gain amount: level 3 items and items at their
    /// level's cap (25, 50 or 75 for levels 0, 1, 2) are left out, so level 1 with 49 is included
    /// and with 50 is not.
    /// </summary>
    public List<int> GetRandomBoxItemList()
    {
        List<int> itemList = new List<int>();

        for (int i = 0; i < itemInfoList.Count; i++)
        {
            int index = i;
            if (itemInfoList[index].item_level != 3 &&
                !(itemInfoList[index].item_level == 0 && itemInfoList[index].item_amount == 25) &&
                !(itemInfoList[index].item_level == 1 && itemInfoList[index].item_amount == 50) &&
                !(itemInfoList[index].item_level == 2 && itemInfoList[index].item_amount == 75)) 
            {
                itemList.Add(index);
            }
        } // end for

        return itemList;
    } // end method

    /// <summary>
    /// Applies the same cap filter, then keeps only items whose data theme equals theme or is 4,
    /// which is accepted for every theme.
    /// </summary>
    public List<int> GetDropItemList(int theme)
    {
        List<int> itemList = new List<int>();

        for (int i = 0; i < itemInfoList.Count; i++)
        {
            int index = i;
            if(itemInfoList[index].item_level != 3 &&
                !(itemInfoList[index].item_level == 0 && itemInfoList[index].item_amount == 25) && 
                !(itemInfoList[index].item_level == 1 && itemInfoList[index].item_amount == 50)&&
                !(itemInfoList[index].item_level == 2 && itemInfoList[index].item_amount == 75)) // 꽉 찬 아이템은 목록에서 제외 
                {
                    if(itemDataList[index].item_theme == theme || itemDataList[index].item_theme ==4)
                    {
                        itemList.Add(index);
                    }
                }
        } // end for
        return itemList;
    } // end method

    /// <summary>
    /// Clears every new flag and saves at once.
    /// </summary>
    public void NewItemReset()
    {
        for (int i = 0; i < itemInfoList.Count; i++)
        {
            int index = i;
            itemInfoList[index].item_new = 0;
        } // end for
        SaveInfo();
    } // end method
    #endregion

    #region 데일리 초기화
    /// <summary>
    /// Zeroes the daily boss count and both index and value of achievement entries 8 to 11; other
    /// entries keep their progress, and nothing is saved here.
    /// </summary>
    public void ResetDailyUserInfo()
    {
        userInfo.daily_boss_kill_count = 0;

        achieveInfoList[8].achieved_index = 0;
        achieveInfoList[8].achievements_value = 0;
        achieveInfoList[9].achieved_index = 0;
        achieveInfoList[9].achievements_value = 0;
        achieveInfoList[10].achieved_index = 0;
        achieveInfoList[10].achievements_value = 0;
        achieveInfoList[11].achieved_index = 0;
        achieveInfoList[11].achievements_value = 0;

    } // end method
    #endregion

    #region 알림 검사기
    /// <summary>
    /// True when any item sits at its level's cap, the exact set of level 0 to 2 items that the box
    /// and drop lists leave out.
    /// </summary>
    public bool ItemReinforceChecker()
    {
        for(int i =0; i <itemInfoList.Count; i++)
        {
            int index = i;

            if ((itemInfoList[index].item_level == 0 && itemInfoList[index].item_amount == 25) ||
                (itemInfoList[index].item_level == 1 && itemInfoList[index].item_amount == 50) ||
                (itemInfoList[index].item_level == 2 && itemInfoList[index].item_amount == 75))
                {
                    return true;
                }
        }
        return false;
    }

    /// <summary>
    /// True when any unfinished achievement's current tier goal is met, for example goal 100 with
    /// value 100; tiers are looked up by each entry's own achievements_group_id.
    /// </summary>
    public bool AchieveChecker()
    {
        for (int i = 0; i < achieveInfoList.Count; i++)
        {
            int index = i;
            int userValue = achieveInfoList[index].achievements_value;
            List<AchievementsData> data = achievementsDataList.FindAll(x => x.achievement_group_id == achieveInfoList[index].achievements_group_id);
            // Skipping finished entries keeps data[achieved_index] in range.
            if(achieveInfoList[index].achieved_index >= data.Count)
            {
                continue;
            } 
                if(data[achieveInfoList[index].achieved_index].goal_value <= userValue)
                {
                    return true;
                } // end inner if
        } // end for

        return false;
    } // end method
    #endregion

    #region 업적 보상 받기
    /// <summary>
    /// Adds value to the group's progress unless its achieved_index is 3, then caps achievement
    /// entry 3 at 9999999 whatever groupId was.
    /// </summary>
    public void PlusAchievementInfoValue(int groupId, int value)
    {
        if(achieveInfoList[groupId].achieved_index != 3)
            achieveInfoList[groupId].achievements_value += value;

        if(achieveInfoList[3].achievements_value > 9999999)
        {
            achieveInfoList[3].achievements_value = 9999999;
        }
    } // end method
    #endregion

    #region 도움말
    /// <summary>
    /// index is a position in helpDataList.
    /// </summary>
    public HelpData getHelpData(int index)
    {
        return helpDataList[index];
    }
    #endregion
}
