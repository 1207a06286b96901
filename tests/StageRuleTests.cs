using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules a normal stage rests on: stream caps, spawn lists, first wave, coin, rewards.</summary>
public class StageRuleTests : StageTest
{
    [Theory]
    [InlineData(1, 2)]
    [InlineData(11, 4)]
    [InlineData(12, 6)]
    [InlineData(49, 8)]
    [InlineData(50, 10)]
    [InlineData(80, 11)]
    [InlineData(199, 12)]
    [InlineData(200, 13)]
    [InlineData(300, 14)]
    [InlineData(500, 15)]
    public void StageLevelSetsTheNumberOfEnemyStreams(int stage, int streams)
    {
        Play(stage);
        Assert.Equal(streams, Private<int>(Launcher, "maxEnemyCount"));
    }

    // Past 100: multiples of 10 take stage 100's list, other multiples of 5 one of 96-99, the rest one of six stages.
    [Theory]
    [InlineData(110, new[] { 100 })]
    [InlineData(105, new[] { 96, 97, 98, 99 })]
    [InlineData(101, new[] { 63, 75, 79, 84, 88, 92 })]
    public void SpawnListsPast100ComeFromTheThemeFormulaRows(int stage, int[] rows)
    {
        Play(stage, false);
        var list = Private<List<int>>(Launcher, "enemySpawnList");
        Assert.Contains(rows, r => DataManager.Instance.GetStageSpawnDataLow100(r).SequenceEqual(list));
        for (int theme = 0; theme < 4; theme++)
            Assert.Equal(list.Contains(100 + theme * 4), Shown("UI_Popup_StageThemeInfo/themeObject[" + theme + "]"));
    }

    [Fact]
    public void FirstWaveRerollsSkeletonGhostAndCentaurAndStartsAStreamPerThresholdReached()
    {
        Play(100);
        Run("wait 10.9");
        // Seeds the roll so the first stream would be the skeleton ghost (107 is 8th of stage 100's sixteen).
        int seed = 0;
        do Random.InitState(++seed); while (Random.Range(0, 16) != 7);
        Random.InitState(seed);
        Run("wait 0.2");
        var field = Find("UnitField").transform;
        var names = Enumerable.Range(0, field.childCount).Select(i => field.GetChild(i).name).ToList();
        Assert.Equal(3, names.Count);
        Assert.DoesNotContain("Enemy_07", names);
        Assert.DoesNotContain("Enemy_15", names);
    }

    [Fact]
    public void MannequinButtonBuildsNothingWithoutEnoughJewels()
    {
        Play(1);
        Run("tap UI_InGame/changeBtn");
        Build(1);
        Build(1);
        // 100 - 40 - 50 leaves 10 brown jewels for a cook now costing 60: the button dims.
        Assert.True(Shown("UI_InCastle/arrManneBtn[1]/dimObject"));
        Build(1);
        Assert.Equal("10", Label("UI_InGame/brownLabel"));
        Assert.Equal("2", Label("UI_InCastle/unitGrid/UI_UnitList/label"));
    }

    [Fact]
    public void CoinIncomeStopsAtTwiceTheStartCoin()
    {
        Play(1);
        Run("wait 39.5");
        Assert.Equal("395", Label("UI_InGame/goldLabel"));
        Run("wait 2");
        Assert.Equal("400", Label("UI_InGame/goldLabel"));
    }

    [Fact]
    public void UseCoinPaysOnlyWhatTheCoinCovers()
    {
        Play(1);
        Assert.False(EventManager.Instance.onUseCoin(201));
        Assert.Equal("200", Label("UI_InGame/goldLabel"));
        Assert.True(EventManager.Instance.onUseCoin(200));
        Assert.Equal("0", Label("UI_InGame/goldLabel"));
    }

    // A replayed stage pays its row but keeps best stage and selection; past 100 pays 7000 + 200 a stage.
    [Theory]
    [InlineData(5, 3, 240, 5, "STAGE 3")]
    [InlineData(104, 105, 8000, 105, "STAGE 106")]
    public void StageClearRewardAndBestStage(int best, int stage, int reward, int newBest, string label)
    {
        Play(stage, true, best);
        Run("event EnemyCastle BreakCastle");
        Assert.Equal(reward.ToString("#,##0"), Label("UI_Popup_StageClear/getCrystalLabel"));
        Assert.Equal(500 + reward, User.crystal_amount);
        Run("tap UI_Popup_StageClear/toLobbyButton");
        Assert.Equal(newBest, User.best_stage);
        Assert.Equal(label, Label("UI_LobbyMenu/stageLabel"));
    }
}
