/*
 * Starts colony fights and boss raids from the lobby, then checks the rewards, unlocks, saves and
 * boss behaviour. ColonyFight and BossInfo open the needed popups. Outcomes are forced with
 * "event" commands, which break a castle or end the boss, rather than by playing. The raid clear
 * test seeds UnityEngine.Random so the daily drop roll lands on a chosen value.
 */
using UnityEngine;
using Xunit;

public class RaidTests : BattleTest
{
    // Opens the colony map, the colony's info and starts its fight.
    void ColonyFight(int colony)
    {
        StartToLobby();
        // Opens the colony map, selects the colony's button, and starts the fight from its info
        // panel.
        Run("tap UI_LobbyMenu/colonyButton", $"tap UI_Popup_Colony/arrColonyButtons[{colony}]/colonyButton", "tap UI_Popup_Colony/colonyInfo/startBtn");
    }

    [Theory]
    [InlineData(0, 3)]
    [InlineData(2, 13)]
    [InlineData(12, 63)]
    public void ColonyClearPaysItsReward(int colony, int level)
    {
        ColonyFight(colony);
        // The fight is the colony's recommended stage.
        Assert.Equal(200 + 50 * (level - 1), Launcher.enemyCastle.hp);
        Run("event EnemyCastle BreakCastle");
        Assert.Equal("1", Label("UI_Popup_Colony/clearCountLabel"));
        Assert.Equal("castle_large", Get<UISprite>($"UI_Popup_Colony/arrColonyButtons[{colony}]/colonySprite").spriteName);
        // Spaces are stripped so the check does not depend on how the JSON is spaced.
        Assert.Contains("\"colony_clear_state\":1", SaveFile("user_colony_info.json").Replace(" ", ""));
        switch (colony)
        {
            case 0:
                Assert.Equal("60초당\n수정 1 생산", Label("UI_Popup_ColonyClear/crystalReward"));
                // Colony 0 pays 1 crystal a minute, which is the rate the lobby's per-minute
                // income uses.
                Assert.Equal(1, User.colony_reward_minutePerCrystal);
                Assert.Equal("1", Label("UI_Popup_Colony/crystalLabel"));
                break;
            case 2:
                // Unit 4 (Blacksmith): its mannequin button loses the lock; unit 5's keeps it.
                Assert.Equal("대장장이", Label("UI_Popup_ColonyClear/charaName"));
                // The mannequin buttons are checked on the castle screen, which the stage button
                // opens from the lobby.
                Run("tap UI_Popup_ColonyClear/toLobbyButton", "tap UI_LobbyMenu/stageButton");
                Assert.False(Find("UI_InCastle/arrManneBtn[4]/lockObject").activeSelf);
                Assert.True(Find("UI_InCastle/arrManneBtn[5]/lockObject").activeSelf);
                break;
            case 12:
                // Skill 11 (continuous shelling): a fifth skill in the upgrade tab 2.
                Assert.Equal("지속 포격", Label("UI_Popup_ColonyClear/skillName"));
                Run("tap UI_Popup_ColonyClear/toLobbyButton", "tap UI_LobbyMenu/upgradeButton");
                Assert.Equal(5, Find("UI_Popup_Upgrade/arrGridList[2]").transform.childCount);
                break;
        }
    }

    [Fact]
    public void ColonyFailGivesNothing()
    {
        ColonyFight(2);
        Run("event AllyCastle BreakCastle", "tap UI_Popup_StageFail/toLobbyButton");
        Assert.True(Shown("UI_Lobby"));
        // A loss leaves the clear state at 0. The colony still offers its unit and its start
        // button, and unit 4's lock stays on.
        Assert.Equal(0, DataManager.Instance.GetColonyInfo(2).colony_clear_state);
        Assert.Equal("0", Label("UI_Popup_Colony/clearCountLabel"));
        Run("tap UI_Popup_Colony/arrColonyButtons[2]/colonyButton");
        Assert.Equal("대장장이", Label("UI_Popup_Colony/colonyInfo/otherLabel"));
        Assert.True(Shown("UI_Popup_Colony/colonyInfo/startBtn"));
        Run("tap UI_LobbyMenu/stageButton");
        Assert.True(Find("UI_InCastle/arrManneBtn[4]/lockObject").activeSelf);
    }

    // Opens the raid list and the boss's info, and sets the difficulty with its arrows.
    void BossInfo(int boss, string arrows = "")
    {
        StartToLobby();
        Run("tap UI_LobbyMenu/synevanButton", $"tap UI_Popup_Synevan/synevanReadyBtn[{boss}]");
        // The arrows are split on spaces, with empty entries dropped, so "" taps nothing and the
        // default difficulty is kept.
        foreach (var a in arrows.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)) Run("tap UI_Popup_BossInfo/" + a);
    }

    [Theory]
    [InlineData(0, "prevBtn", "어려움", "UI_Type_Town", 125, 400, 60)]
    [InlineData(1, "nextBtn", "보통", "UI_Type_Sea", 16, 150, 30)]
    [InlineData(2, "", "쉬움", "UI_Type_MiddleAges", 1, 50, 10)]
    public void RaidClearPaysDoubleDiamondsOnTheDailyBonusAndMayDropAnItem(int boss, string arrows, string level, string icon, int hpTimes, int diamonds, int dropPercent)
    {
        BossInfo(boss, arrows);
        Assert.Equal(level, Label("UI_Popup_BossInfo/difficultyLabel"));
        Assert.Equal(icon, Get<UISprite>("UI_Popup_BossInfo/themeIcon").spriteName);
        Assert.Equal(" x" + diamonds, Label("UI_Popup_BossInfo/diamondRewardLabel"));
        Assert.Equal(dropPercent + "%", Label("UI_Popup_BossInfo/itemPercentLabel"));
        Run("tap UI_Popup_BossInfo/startBtn");
        var data = DataManager.Instance.GetUnitData(200 + boss);
        var bossObject = Get<BossObject>("UnitField/Boss");
        // The boss's hp is its unit data's hp (unit id 200 + boss) times the difficulty
        // multiplier, 125, 16 or 1.
        Assert.Equal(data.hp * hpTimes, bossObject.hp);
        // Damage of 20 times the current hp kills the boss, and its die trigger is set within 0.1
        // seconds.
        bossObject.TakeDamage(4, bossObject.hp * 20);
        Run("wait 0.1");
        Assert.Contains("trigger_Die", bossObject.GetComponent<Animator>().triggers);
        // Seeds the daily roll of 1-50 to the drop percent itself (or 50), which still drops.
        int seed = 0;
        // Random.Range(1, 51) returns 1 to 50. The loop finds the first seed whose first roll is
        // the target: 50 for 60%, 30 for 30% and 10 for 10%. The seed is then set again so the
        // next roll, made during EndSynevan, repeats that value.
        do Random.InitState(++seed); while (Random.Range(1, 51) != System.Math.Min(dropPercent, 50));
        Random.InitState(seed);
        Run("event Boss EndSynevan");
        Assert.Equal(data.name, Label("UI_Popup_SynevanClear/bossNameLabel"));
        Assert.True(Shown("UI_Popup_SynevanClear/dailyReward"));
        Assert.Equal((diamonds * 2).ToString(), Label("UI_Popup_SynevanClear/diamondLabel"));
        // The first clear of the day doubles the reward: for example, 400 becomes 800, and 300 +
        // 800 = 1100 diamonds.
        Assert.Equal(300 + diamonds * 2, User.diamond_amount);
        Assert.Equal(1, User.daily_boss_kill_count);
        // A drop is one piece of the boss theme's or a skill's item.
        var items = DataManager.Instance.itemInfoList.FindAll(i => i.item_amount > 0);
        Assert.True(Shown("UI_Popup_SynevanClear/itemObject"));
        Assert.Single(items);
        var item = DataManager.Instance.GetDataList<ItemData>()[items[0].id];
        // The dropped item's theme is the boss's theme or 4.
        Assert.Contains(item.item_theme, new[] { data.theme, 4 });
        Assert.Equal(1, items[0].item_new);
        Assert.Equal(item.res_name, Get<UISprite>("UI_Popup_SynevanClear/itemSprite").spriteName);
        Assert.Contains("\"diamond_amount\":" + (300 + diamonds * 2), SaveFile("user_info.json").Replace(" ", ""));
    }

    [Fact]
    public void RaidFailRestartsAndTheFourthClearOfADayPaysSingle()
    {
        BossInfo(0);
        Run("tap UI_Popup_BossInfo/startBtn");
        var boss = Get<BossObject>("UnitField/Boss");
        boss.TakeDamage(4, 1000);
        Run("event AllyCastle BreakCastle");
        Assert.Equal("마을 보스에게\n성을 지키지 못 했습니다.", Label("UI_Popup_SynevanFail/failLabel"));
        Assert.Equal(300, User.diamond_amount);
        Run("tap UI_Popup_SynevanFail/restartBtn");
        // The restart puts the boss back at 3000 hp and the ally castle back at 500 before play
        // resumes.
        Assert.Equal(3000, boss.hp);
        Assert.Equal(500, Get<Castle>("AllyCastle").hp);
        Assert.True(Launcher.isPlayingGame);
        for (int clear = 1; clear <= 3; clear++)
            Run("event Boss EndSynevan", "tap UI_Popup_SynevanClear/restartBtn");
        // Three doubled clears pay 50 × 2 each: 300 + 300 = 600.
        Assert.Equal(600, User.diamond_amount);
        Run("event Boss EndSynevan");
        Assert.False(Shown("UI_Popup_SynevanClear/dailyReward"));
        Assert.Equal("50", Label("UI_Popup_SynevanClear/diamondLabel"));
        // The fourth clear of the day pays single, 50, for 650.
        Assert.Equal(650, User.diamond_amount);
        Run("tap UI_Popup_SynevanClear/toLobbyBtn");
        Assert.True(Shown("UI_Lobby"));
        Assert.Null(Find("Boss"));
    }

    [Fact]
    public void VillageBossBlackHoleHurtsAndPullsAlliedUnitsInside()
    {
        BossInfo(0);
        Run("tap UI_Popup_BossInfo/startBtn");
        var ally = Unit(8, 18.4f, -1);
        var enemy = Unit(100, 18.4f, -1);
        // The first pick after the start is the normal attack.
        Assert.StartsWith("Boss <trigger_Normal>", Run("event Boss StateChange", "show Boss"));
        Run("event Boss Pattern3", "wait 0.5");
        // 3.5 times the boss's 20 on a sea unit; an enemy inside is left alone.
        Assert.Equal(50, ally.hp, 3);
        Assert.InRange(ally.transform.position.y, -0.2, 0.1);
        Assert.Equal(enemy.maxHp, enemy.hp);
        Assert.Equal(-1, enemy.transform.position.y, 3);
    }
}
