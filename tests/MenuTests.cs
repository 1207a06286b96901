using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// Upgrades popup: buying, the price formula, max level, tab-2 unlocks, skill equip by drag, skill info on hold, helper.
public class MenuTests : GameTest
{
    static string Row(int tab, int i) => "arrGridList[" + tab + "]/UI_UpgradeList#" + i;
    string Sprite(string path) => Get<UISprite>(path).spriteName;
    List<UpgradeInfo> Upgrades => DataManager.Instance.upgradeInfoList;

    void OpenUpgrades(int tab)
    {
        Run("tap UI_LobbyMenu/upgradeButton", "tap arrTabBtn[" + tab + "]");
    }

    [Fact]
    public void BuyingAnUpgradePaysItsPriceRaisesTheLevelAndSaves()
    {
        StartToLobby();
        OpenUpgrades(0);
        Run("tap " + Row(0, 0) + "/upgradeBtn");
        // Castle hp: 100 paid from 500, level 1, next price 100 + 50 (formula table 0, level 1 row).
        Assert.Equal("Lv.1", Label(Row(0, 0) + "/levelLabel"));
        Assert.Equal("150", Label(Row(0, 0) + "/priceLabel"));
        Assert.Equal("성 체력 550", Label(Row(0, 0) + "/contentsLabel"));
        Assert.Equal("400", Label("UI_Popup_Upgrade/crystalLabel"));
        Assert.Equal("400", Label("UI_Lobby/crystalLabel"));
        Assert.Equal(400, JsonConvert.DeserializeObject<UserInfo>(SaveFile("user_info.json")).crystal_amount);
        var saved = JsonConvert.DeserializeObject<List<UpgradeInfo>>(SaveFile("user_upgrade_info.json"))[0];
        Assert.Equal((1, 150), (saved.upgrade_level, saved.upgrade_cost));
    }

    // upgrade_price_formula_data: table 0 rows from levels 1 (+50), 10 (+100), 30, 60 (+1000).
    [Theory]
    [InlineData(0, 0, 0, 0, 50)]    // new level 1: always row 0
    [InlineData(0, 0, 0, 9, 100)]   // new level 10: the row starting at 10
    [InlineData(0, 0, 0, 59, 1000)] // new level 60: the last row
    public void PriceRisesByTheFormulaRowOfTheNewLevel(int tab, int row, int id, int level, int increase)
    {
        StartToLobby();
        Upgrades[id].upgrade_level = level;
        Upgrades[id].upgrade_cost = 1000;
        User.crystal_amount = 5000;
        OpenUpgrades(tab);
        Run("tap " + Row(tab, row) + "/upgradeBtn");
        Assert.Equal(4000, User.crystal_amount);
        Assert.Equal(1000 + increase, Upgrades[id].upgrade_cost);
        Assert.Equal("Lv." + (level + 1), Label(Row(tab, row) + "/levelLabel"));
        Assert.Equal((1000 + increase).ToString(), Label(Row(tab, row) + "/priceLabel"));
    }

    [Fact]
    public void UpgradeStopsAtMaxLevelAndWhenShortOfCrystals()
    {
        StartToLobby();
        // Turret range (id 22, row 2 of tab 0) is one level short of its max 10; the crystals just cover it.
        Upgrades[22].upgrade_level = 9;
        Upgrades[22].upgrade_cost = 200;
        User.crystal_amount = 200;
        OpenUpgrades(0);
        Run("tap " + Row(0, 2) + "/upgradeBtn");
        Assert.Equal(0, User.crystal_amount);
        Assert.Equal("Lv.Max", Label(Row(0, 2) + "/levelLabel"));
        Assert.Equal("-", Label(Row(0, 2) + "/priceLabel"));

        User.crystal_amount = 5000;
        Run("tap " + Row(0, 2) + "/upgradeBtn");
        Assert.Equal((5000, 10), (User.crystal_amount, Upgrades[22].upgrade_level));

        User.crystal_amount = 99;
        Run("tap " + Row(0, 0) + "/upgradeBtn");
        Assert.Equal((99, 0), (User.crystal_amount, Upgrades[0].upgrade_level));
        Assert.Equal("Lv.0", Label(Row(0, 0) + "/levelLabel"));
    }

    [Fact]
    public void TabTwoListsSkillsPastTheFourthOnlyOnceTheirColonyIsCleared()
    {
        StartToLobby();
        // Colony 27 (reward_kinds 2) unlocks skill 12, the slow; skill 11's colony 12 stays uncleared.
        DataManager.Instance.colonyInfoList[27].colony_clear_state = 1;
        OpenUpgrades(2);
        Assert.Equal(5, Find("arrGridList[2]").transform.childCount);
        Assert.Equal("UI_Icon_Skill_12", Sprite(Row(2, 4) + "/iconSprite"));
    }

    [Fact]
    public void DraggingASkillOntoACellEquipsItAndSwapsRatherThanDuplicates()
    {
        StartToLobby();
        DataManager.Instance.colonyInfoList[12].colony_clear_state = 1; // skill 11 (tab_group_id 4)
        OpenUpgrades(2);
        Run("press " + Row(2, 4) + "/skillEquipBtn", "move Skill_Cell_02", "release");
        Assert.Equal((0, 4, 2, 3), (User.equip_skill_1, User.equip_skill_2, User.equip_skill_3, User.equip_skill_4));
        Assert.Equal("UI_Icon_Skill_11", Sprite("Skill_Cell_02"));
        Assert.False(Shown("selectSpriteObject"));

        // Skill 3 sits in cell 4: dropped on cell 1 the two swap.
        Run("press " + Row(2, 3) + "/skillEquipBtn", "move Skill_Cell_01", "release");
        Assert.Equal((3, 4, 2, 0), (User.equip_skill_1, User.equip_skill_2, User.equip_skill_3, User.equip_skill_4));
        Assert.Equal("UI_Icon_Skill_10", Sprite("Skill_Cell_01"));
        Assert.Equal("UI_Icon_Skill_07", Sprite("Skill_Cell_04"));

        // Dropped outside the cells nothing changes.
        Run("press " + Row(2, 1) + "/skillEquipBtn", "move 640 700", "release");
        Assert.Equal((3, 4, 2, 0), (User.equip_skill_1, User.equip_skill_2, User.equip_skill_3, User.equip_skill_4));
        var saved = JsonConvert.DeserializeObject<UserInfo>(SaveFile("user_info.json"));
        Assert.Equal((3, 4, 2, 0), (saved.equip_skill_1, saved.equip_skill_2, saved.equip_skill_3, saved.equip_skill_4));
    }

    [Fact]
    public void HoldingASkillForASecondShowsItsInfo()
    {
        StartToLobby();
        Upgrades[7].upgrade_level = 2;
        OpenUpgrades(2);
        Run("press " + Row(2, 0), "wait 1.1", "release");
        Assert.True(Shown("UI_Popup_SkillInfo"));
        // Support shelling: ability 300 + 2 levels x 20.
        Assert.Equal("지원 사격", Label("UI_Popup_SkillInfo/skillName_Label"));
        Assert.Equal("포탑 공격력의 340% 피해를 주는 포격", Label("UI_Popup_SkillInfo/description_Label"));
        Assert.Equal("Lv.2", Label("UI_Popup_SkillInfo/level_Label"));
        Assert.Equal("50", Label("UI_Popup_SkillInfo/cost_Label"));
        Run("tap UI_Popup_SkillInfo/close_Btn");
        Assert.Null(Find("UI_Popup_SkillInfo"));
    }

    // A release before a second, a vertical drag, or a row that is no skill (skill_type 0) shows nothing.
    [Fact]
    public void SkillInfoNeedsASkillHeldStill()
    {
        StartToLobby();
        OpenUpgrades(2);
        Run("press " + Row(2, 1), "wait 0.5", "release", "wait 1");
        var p = UICamera.mainCamera.WorldToScreenPoint(Find(Row(2, 1)).transform.position);
        Run("press " + Row(2, 1), "move " + (int)p.x + " " + (int)(p.y + 60), "wait 1.1", "release");
        Run("tap arrTabBtn[0]", "press " + Row(0, 0), "wait 1.1", "release");
        Assert.Null(Find("UI_Popup_SkillInfo"));
    }

    [Fact]
    public void HelperOpensAndClosesAndTheClosedUpgradePopupLeavesTheLobbyWorking()
    {
        StartToLobby();
        OpenUpgrades(0);
        Run("tap UI_Popup_Upgrade/helpBtn");
        Assert.True(Shown("UI_Popup_SkillHelper"));
        Run("tap UI_Popup_SkillHelper/closeBtn");
        Assert.Null(Find("UI_Popup_SkillHelper"));
        Run("tap UI_Popup_Upgrade/closeButton");
        Assert.Null(Find("UI_Popup_Upgrade"));
        Assert.True(Shown("UI_LobbyMenu"));
        // Goods refresh (the random box fires it) must no longer reach the closed popup.
        Run("tap UI_LobbyMenu/randomBoxButton");
    }
}
