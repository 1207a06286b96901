/*
 * Tests the item dex pages, reinforcing an item, random box draws and achievement claims,
 * including the daily reset. Each test drives the lobby popups, then reads DataManager's item and
 * achievement lists and the saved JSON files. The helpers turn indices into UI paths. Items sit
 * seven to a row in four grids, so a full page lists 28 items. Achievement rows put the daily
 * groups 8 to 11 first, followed by groups 0 to 7.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Xunit;

// Item dex, random box and achievements.
public class MenuItemTests : GameTest
{
    List<ItemInfo> Items => DataManager.Instance.itemInfoList;
    List<AchievementsInfo> Achieve => DataManager.Instance.achieveInfoList;
    /// <summary>
    /// Counts the children of all four grids, which is 28 on a full page.
    /// </summary>
    int ItemsListed => Enumerable.Range(0, 4).Sum(i => Find("arrHorizontalGrid[" + i + "]").transform.childCount);
    /// <summary>
    /// Item i lies in grid i / 7 at child i % 7; for example, item 12 is grid 1, child #5.
    /// </summary>
    static string Item(int i) => "arrHorizontalGrid[" + i / 7 + "]/UI_ItemList#" + i % 7;
    /// <summary>
    /// Group 8 maps to row #0 and group 11 to row #3. Groups 0 to 7 follow at rows #4 to #11, so
    /// group 2 is row #6.
    /// </summary>
    static string Achievement(int group) => "achieveGrid/UI_AchievementList#" + (group >= 8 ? group - 8 : group + 4);
    /// <summary>
    /// Builds today's date as yyyyMMdd with a zero-padded month and day, the same form as
    /// daily_checker.
    /// </summary>
    static int Today => int.Parse(string.Format("{0}{1:00}{2:00}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));

    [Fact]
    public void ItemDexShowsItemsBelow28OnPageOneAndTheRestOnPageTwo()
    {
        StartToLobby();
        Run("tap UI_LobbyMenu/itemButton");
        Assert.Equal((28, "1"), (ItemsListed, Label("UI_Popup_ItemDex/indexLabel")));
        Run("tap UI_Popup_ItemDex/nextBtn");
        // The second page starts at item 28 and lists 15 items, so the dex holds 43. Tapping next
        // on this last page changes nothing.
        Assert.Equal((15, "2"), (ItemsListed, Label("UI_Popup_ItemDex/indexLabel")));
        Assert.Equal("UI_Item_28", Get<UISprite>(Item(0) + "/itemThumbnailSprite").spriteName);
        Run("tap UI_Popup_ItemDex/nextBtn");
        Assert.Equal(15, ItemsListed);
        Run("tap UI_Popup_ItemDex/prevBtn");
        Assert.Equal((28, "1"), (ItemsListed, Label("UI_Popup_ItemDex/indexLabel")));
    }

    [Fact]
    public void ReinforcingAnItemWithEnoughPiecesRaisesItsLevelAndSpendsThePieces()
    {
        StartToLobby();
        // At level 0, 25 pieces are enough to reinforce, so the upgrade sprite below is shown on
        // item 5's row.
        Items[5].item_amount = 25;
        Run("tap UI_LobbyMenu/itemButton");
        // An item never got has no info.
        Run("tap " + Item(0) + "/itemBtn");
        Assert.False(Shown("itemInfo"));
        Assert.True(Shown(Item(5) + "/itemUpgradeSprite"));
        Run("tap " + Item(5) + "/itemBtn");
        Assert.Equal(("광부의 증표", "25", false), (Label("itemInfo/itemNameLabel"), Label("itemInfo/stackLabel"), Shown("itemInfo/lockObject")));
        // At level 0 the bonus is pieces × 0.1, so 25 pieces gives 2.5%.
        Assert.Equal("보석 획득 확률 2.5% 증가", Label("itemInfo/itemDiscriptionLabel"));

        Run("tap itemInfo/reinforceBtn");
        Assert.Equal((1, 0), (Items[5].item_level, Items[5].item_amount));
        // Level 1 counts 50 + pieces, x 0.1.
        Assert.Equal("보석 획득 확률 5% 증가", Label("itemInfo/itemDiscriptionLabel"));
        Assert.Equal(("0", "0"), (Label("itemInfo/stackLabel"), Label(Item(5) + "/stackLabel")));
        // The reinforce button's lock is shown once pieces run out. The info panel and the dex row
        // each show one star.
        Assert.True(Shown("itemInfo/lockObject") && Shown("itemInfo/arrStarObject[0]") && Shown(Item(5) + "/arrStarObject[0]"));
        Assert.False(Shown(Item(5) + "/itemUpgradeSprite"));
        var saved = JsonConvert.DeserializeObject<List<ItemInfo>>(SaveFile("user_item_info.json"))[5];
        Assert.Equal((1, 0), (saved.item_level, saved.item_amount));

        Run("tap itemInfo/reinforceBtn");
        // A tap with no pieces left leaves the level at 1.
        Assert.Equal(1, Items[5].item_level);
    }

    // One box costs 300 diamonds, ten cost 2700; the locks show below each price.
    [Fact]
    public void RandomBoxOneAndTenDrawItemsForDiamonds()
    {
        StartToLobby();
        User.diamond_amount = 3000;
        Run("tap UI_LobbyMenu/randomBoxButton");
        Assert.False(Shown("UI_Popup_RandomBox/lockObject[0]") || Shown("UI_Popup_RandomBox/lockObject[1]"));
        Run("tap openOneBoxBtn");
        // One box costs 300, and 3000 - 300 = 2700. That is still enough for ten, so the second
        // lock stays hidden.
        Assert.Equal(2700, User.diamond_amount);
        Assert.Equal(1, Items.Sum(x => x.item_amount));
        // After one draw the total is exactly one piece, so the single item with amount 1 is the
        // one drawn.
        int got = Items.FindIndex(x => x.item_amount == 1);
        Assert.Equal(1, Items[got].item_new);
        Assert.Equal(DataManager.Instance.GetDataList<ItemData>()[got].name, Label("oneItemLabel"));
        Assert.False(Shown("UI_Popup_RandomBox/lockObject[1]"));

        Run("tap openTenBoxBtn");
        Assert.Equal(0, User.diamond_amount);
        Assert.Equal(11, Items.Sum(x => x.item_amount));
        // Achievements 2 and 10 both count boxes opened, 1 + 10 = 11.
        Assert.Equal((11, 11), (Achieve[2].achievements_value, Achieve[10].achievements_value));
        // At 0 diamonds both prices are out of reach, so both locks show.
        Assert.True(Shown("UI_Popup_RandomBox/lockObject[0]") && Shown("UI_Popup_RandomBox/lockObject[1]"));
        Assert.Equal("0", Label("UI_Lobby/diamondLabel"));
        Assert.Equal(0, JsonConvert.DeserializeObject<UserInfo>(SaveFile("user_info.json")).diamond_amount);
        Assert.Equal(11, JsonConvert.DeserializeObject<List<ItemInfo>>(SaveFile("user_item_info.json")).Sum(x => x.item_amount));
    }

    [Fact]
    public void RandomBoxDoesNothingShortOfDiamondsAndSaysSoWhenEveryItemIsFull()
    {
        StartToLobby();
        // 299 is one short of a single box. The lock shows from the start, and the tap spends
        // nothing and opens no result.
        User.diamond_amount = 299;
        Run("tap UI_LobbyMenu/randomBoxButton", "tap openOneBoxBtn");
        Assert.True(Shown("UI_Popup_RandomBox/lockObject[0]"));
        Assert.Equal(299, User.diamond_amount);
        Assert.Null(Find("UI_Popup_RandomBoxResult"));

        // Full: level 3, or 25, 50, 75 pieces at levels 0, 1, 2.
        for (int i = 0; i < Items.Count; i++)
        {
            // The cycle by i % 4 gives 0 → level 3 with 0 pieces, 1 → level 0 with 25, 2 → level 1
            // with 50, and 3 → level 2 with 75. For example, item 6 gets level 1 with 50 pieces.
            Items[i].item_level = i % 4 == 0 ? 3 : i % 4 - 1;
            Items[i].item_amount = i % 4 == 0 ? 0 : 25 * (i % 4);
        }
        User.diamond_amount = 2700;
        Run("tap openTenBoxBtn");
        // With every item full the ten-box tap opens the notice popup and keeps the 2700 diamonds.
        Assert.True(Shown("UI_Popup_RandomBoxNot"));
        Assert.Null(Find("UI_Popup_RandomBoxResult"));
        Assert.Equal(2700, User.diamond_amount);
    }

    [Fact]
    public void ClaimingAFinishedAchievementPaysItsRewardAndShowsTheNextTier()
    {
        StartToLobby();
        Achieve[2].achievements_value = 50; // collector 1 and 2: 10 and 50 boxes, 300 and 500 diamonds
        Run("tap UI_LobbyMenu/achieveButton");
        string row = Achievement(2);
        Assert.Equal(("수집가 1", "50/10", "300"), (Label(row + "/achieveName"), Label(row + "/achieveProgress"), Label(row + "/rewardValue")));
        Assert.False(Shown(row + "/lockObject"));
        Run("tap " + row + "/achieveRewardButton");
        // Tier 1 needs 10 and pays 300, so 300 seeded + 300 = 600, and achieved_index moves to 1.
        Assert.Equal((600, 1), (User.diamond_amount, Achieve[2].achieved_index));
        Assert.Equal("600", Label("UI_Lobby/diamondLabel"));
        Assert.True(Shown("UI_Popup_AchieveResult"));
        Assert.Equal(("수집가 2", "50/50", "500"), (Label(row + "/achieveName"), Label(row + "/achieveProgress"), Label(row + "/rewardValue")));
        Assert.Equal(1, JsonConvert.DeserializeObject<List<AchievementsInfo>>(SaveFile("user_achievements_info.json"))[2].achieved_index);
        Assert.Equal(600, JsonConvert.DeserializeObject<UserInfo>(SaveFile("user_info.json")).diamond_amount);

        Run("tap " + row + "/achieveRewardButton");
        // Tier 2 needs 50 and pays 500, for 1100. Tier 3 needs 100 against a value of 50, so it is
        // locked, and the third tap pays nothing.
        Assert.Equal(1100, User.diamond_amount);
        Assert.Equal(("수집가 3", "50/100", "1000"), (Label(row + "/achieveName"), Label(row + "/achieveProgress"), Label(row + "/rewardValue")));
        Assert.True(Shown(row + "/lockObject"));
        Run("tap " + row + "/achieveRewardButton");
        Assert.Equal(1100, User.diamond_amount);
    }

    [Fact]
    public void ClaimingTheLastTierCompletesTheAchievement()
    {
        StartToLobby();
        Achieve[2].achieved_index = 2;
        Achieve[2].achievements_value = 100; // collector 3: 100 boxes, 1000 diamonds
        Run("tap UI_LobbyMenu/achieveButton", "tap " + Achievement(2) + "/achieveRewardButton");
        // The last tier pays 1000, so 300 + 1000 = 1300. achieved_index 3 shows "Complete" with no
        // reward, even after reopening.
        Assert.Equal((1300, 3), (User.diamond_amount, Achieve[2].achieved_index));
        Assert.Equal(("Complete", "-"), (Label(Achievement(2) + "/achieveProgress"), Label(Achievement(2) + "/rewardValue")));
        Assert.True(Shown(Achievement(2) + "/lockObject"));

        Run("tap UI_Popup_Achievement/closeBtn", "tap UI_LobbyMenu/achieveButton");
        Assert.Equal(("Complete", "-"), (Label(Achievement(2) + "/achieveProgress"), Label(Achievement(2) + "/rewardValue")));
        Run("tap " + Achievement(2) + "/achieveRewardButton");
        Assert.Equal(1300, User.diamond_amount);
    }

    // Rewards of -1 scale with the best stage: 10 at none, the stage reward table to 100, then 7000 + 200 a stage; doubled.
    // Tiers 1 and 2 of today's fight both scale, so each claim pays the same.
    [Theory]
    [InlineData(0, 20, "20")]
    [InlineData(50, 7060, "7060")]
    [InlineData(150, 34000, "3.4만")]
    [InlineData(500, 174000, "17만")]
    public void ScaledAchievementRewardFollowsTheBestStage(int best, int reward, string shown)
    {
        StartToLobby();
        User.best_stage = best;
        Achieve[8].achievements_value = 3; // today's fight 1 and 2, crystals
        Run("tap UI_LobbyMenu/achieveButton");
        Assert.Equal(shown, Label(Achievement(8) + "/rewardValue"));
        Run("tap " + Achievement(8) + "/achieveRewardButton");
        Assert.Equal(shown, Label(Achievement(8) + "/rewardValue"));
        Run("tap " + Achievement(8) + "/achieveRewardButton");
        // Two tiers are claimed at the same scaled amount. Best 150 gives 7000 + 200 × 50 = 17000,
        // doubled to 34000, and the crystals end at 500 + 68000. Best 500 gives 7000 + 200 × 400 =
        // 87000, doubled to 174000.
        Assert.Equal(500 + 2 * reward, User.crystal_amount);
    }

    // Opening achievements resets the daily groups 8-11 (and the daily boss count) only on another day.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DailyAchievementsResetOnANewDay(bool newDay)
    {
        StartToLobby();
        // The checker is set to a value that differs from Today, so opening achievements sees
        // another day.
        if (newDay) User.daily_checker = 2000101;
        User.daily_boss_kill_count = 2;
        // The tuple deconstruction sets both fields on every entry, which lets the check below
        // tell reset groups from kept ones.
        foreach (var info in Achieve) (info.achieved_index, info.achievements_value) = (1, 7);
        Run("tap UI_LobbyMenu/achieveButton");
        Assert.Equal(Today, User.daily_checker);
        Assert.Equal(newDay ? 0 : 2, User.daily_boss_kill_count);
        for (int g = 0; g < 12; g++)
            Assert.Equal(newDay && g >= 8 ? (0, 0) : (1, 7), (Achieve[g].achieved_index, Achieve[g].achievements_value));
        // Progress is the value over the current tier's goal. After the reset, group 8 shows 0 out
        // of 1; without it, group 8 shows 7 out of 3.
        Assert.Equal(newDay ? "0/1" : "7/3", Label(Achievement(8) + "/achieveProgress"));
    }
}
