using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Starts a normal stage and counts what is on the field.</summary>
public abstract class StageTest : GameTest
{
    /// <summary>From the lobby: types the stage on the held stage label (best stage raised to allow it), starts it.</summary>
    protected string Play(int stage, bool close = true, int best = 0)
    {
        StartToLobby();
        if (stage > 1)
        {
            User.best_stage = System.Math.Max(best, stage - 1);
            Run("press UI_LobbyMenu/stageButton", "wait 1.1", "release", "type " + stage);
        }
        string heard = Run("tap UI_LobbyMenu/stageButton");
        if (close) Run("tap UI_Popup_StageThemeInfo/closeBtn");
        return heard;
    }

    /// <summary>Inside the castle (the view switched by the caller): presses the unit's button (on its theme tab), drags into the castle and releases.</summary>
    protected void Build(int id)
    {
        Run("tap UI_InCastle/arrTabBtn[" + (id / 8 + 1) + "]", "press UI_InCastle/arrManneBtn[" + id + "]", "move 700 300", "release");
    }

    protected int Count(string name)
    {
        var field = Find("UnitField").transform;
        return Enumerable.Range(0, field.childCount).Count(i => field.GetChild(i).name == name && field.GetChild(i).gameObject.activeSelf);
    }
}

/// <summary>A normal stage: start, waves, fighting, clear and fail, pause, speed, views, jewels, mannequins, turret.</summary>
public class StageTests : StageTest
{
    [Fact]
    public void StageStartSetsTheEnemyCastleHpAndTheThemePopupStopsTimeUntilClosed()
    {
        // The battle music takes over from the lobby's.
        Assert.EndsWith("MediaPlayer pause: Sound/BGM_0\nMediaPlayer seekTo 0: Sound/BGM_0\nMediaPlayer start: Sound/BGM_1\n", Play(10, false));
        Assert.Equal(650, Get<Castle>("EnemyCastle").hp);
        Assert.Equal(500, Get<Castle>("AllyCastle").hp);
        // Stage 10 sends Brigands and MaskMen: the village theme only.
        Assert.True(Shown("UI_Popup_StageThemeInfo/themeObject[0]"));
        Assert.False(Shown("UI_Popup_StageThemeInfo/themeObject[1]") || Shown("UI_Popup_StageThemeInfo/themeObject[3]"));
        Assert.Equal(0f, Time.timeScale);
        // The stage start and the popup's clips run on real time while the game time stands.
        Run("wait 0.5");
        Assert.True(Get<UI_Base>("UI_InGame").uiAnim["UI_StageStart"].time > 0.4f);
        Assert.True(Get<UI_Base>("UI_Popup_StageThemeInfo").uiAnim["UI_StageResult"].time > 0.4f);
        Run("wait 12");
        Assert.Equal("10", Label("UI_InGame/timerLabel"));
        Assert.Equal(0, Count("Enemy_00") + Count("Enemy_01"));
        Run("tap UI_Popup_StageThemeInfo/closeBtn");
        Assert.Equal(1f, Time.timeScale);
        Run("wait 2");
        Assert.Equal("8", Label("UI_InGame/timerLabel"));
        // Its clip UI_DisappearUP took it off the screen.
        Assert.False(Shown("UI_Popup_StageThemeInfo"));
    }

    [Fact]
    public void EnemyStreamsGrowToTheStageCapRaiseTheWarningAndHitTheCastle()
    {
        Play(1);
        Run("wait 11.2");
        Assert.Equal(1, Count("Enemy_00"));
        Assert.False(Shown("UI_InGame/warningSprite"));
        Run("wait 10");
        Assert.True(Shown("UI_InGame/warningSprite"));
        // Streams start at 11 s and 22 s (Brigands every 12 s); stage 1 allows two, so none starts at 33 s.
        Run("wait 13.3");
        Assert.Equal(4, Count("Enemy_00"));
        // The first Brigand has reached the castle: its attack takes 5 of 500.
        Run("event Enemy_00 Attack");
        Assert.Equal(495, Get<Castle>("AllyCastle").hp);
        Assert.Equal("99%", Label("UI_InGame/arrHpLabel[0]"));
        Assert.Equal(0.99f, Get<UISlider>("UI_InGame/arrHpBar[0]").value, 3);
    }


    [Fact]
    public void MannequinBuildPaysJewelsListsTheUnitAndDeleteLowersThePriceAgain()
    {
        Play(1);
        Run("tap UI_InGame/changeBtn");
        Build(1);
        // The cook costs 40 brown jewels of the 100 at start; his next build costs 50.
        Assert.Equal("60", Label("UI_InGame/brownLabel"));
        Assert.Equal("1", Label("UI_InCastle/unitGrid/UI_UnitList/label"));
        Assert.Equal("50", Label("UI_InCastle/arrManneBtn[1]/arrCostObject[0]/arrCostLabel[0]"));
        Assert.False(Shown("mannequin/delete"));
        Run("press 700 360", "release");
        Assert.True(Shown("mannequin/delete"));
        Run("press mannequin/delete", "release");
        Assert.False(Shown("mannequin"));
        Assert.Equal(0, Find("UI_InCastle/unitGrid").transform.childCount);
        Assert.Equal("40", Label("UI_InCastle/arrManneBtn[1]/arrCostObject[0]/arrCostLabel[0]"));
        Assert.Equal("60", Label("UI_InGame/brownLabel"));
        // Until colony 2 is cleared the Blacksmith's lock lies over his button and takes the press.
        Run("tap UI_InCastle/changeBtn");
        Build(4);
        Assert.False(Shown("mannequin"));
        Assert.Equal("60", Label("UI_InGame/brownLabel"));
    }

    [Fact]
    // The soldier strikes (its clip's Attack event) while attacking, as the clip would.
    public void MannequinSendsItsAllyEvery11SecondsWhoseAttacksHurtTheEnemyThenTheCastle()
    {
        Play(1);
        Run("tap UI_InGame/changeBtn");
        Build(16);
        Run("tap UI_InGame/changeBtn", "wait 11");
        Assert.Equal(1, Count("Chara_16"));
        // The soldier (castle theme, 12 damage) meets the first Brigand (village theme, 50 hp).
        Run("wait 8");
        var enemy = Get<TastyCastleUnit>("UnitField/Enemy_00");
        Assert.Same(enemy.gameObject, Get<TastyCastleUnit>("UnitField/Chara_16").targetObject);
        Run("event UnitField/Chara_16 Attack");
        Assert.Equal(38, enemy.hp);
        Run("wait 3.5");
        Assert.Equal(2, Count("Chara_16"));
        var soldier = Get<TastyCastleUnit>("UnitField/Chara_16");
        var castle = Get<Castle>("EnemyCastle");
        for (int i = 0; i < 60 && castle.hp == 200; i++)
            Run(soldier.isAttack || soldier.isTowerAttack ? "event UnitField/Chara_16 Attack" : "", "wait 0.5");
        Assert.Equal(188, castle.hp);
        Assert.Equal("94%", Label("UI_InGame/arrHpLabel[1]"));
    }

    [Fact]
    public void JewelBoxCostsCoinAndThenGivesFivePerSecondUpToAHundredPerLevel()
    {
        Play(1);
        Run("tap UI_InGame/changeBtn", "tap UI_InCastle/arrJewelBtn[0]/button");
        Assert.Equal("50", Label("UI_InGame/goldLabel"));
        Assert.Equal("Lv.1", Label("UI_InCastle/arrJewelBtn[0]/levelLabel"));
        // The next level costs 100 more, greyed while coin is short.
        Assert.Equal("[666666]250", Label("UI_InCastle/arrJewelBtn[0]/costLabel"));
        Build(1);
        Assert.Equal("60", Label("UI_InGame/brownLabel"));
        Run("wait 1");
        Assert.Equal("65", Label("UI_InGame/brownLabel"));
        Assert.Equal("100", Label("UI_InGame/blueLabel"));
        Run("wait 10");
        Assert.Equal("100", Label("UI_InGame/brownLabel"));
    }

    [Fact]
    public void TurretShootsTheEnemyInRangeAndItsSplashHurtsIt()
    {
        Play(1);
        Run("wait 24");
        var enemy = Get<TastyCastleUnit>("UnitField/Enemy_00");
        Assert.Same(enemy.gameObject, Launcher.turret.targetObject);
        Run("event Turret ShootingTurret", "event OutCastle/Splash_11 enableCollider", "wait 0.1");
        // Turret damage 20 (skill 1), neutral theme.
        Assert.Equal(30, enemy.hp);
    }

    [Fact]
    public void ClearingANewStageGivesItsRewardSavesTheBestStageAndAdvancesTheLobbyStage()
    {
        Play(1);
        Run("event EnemyCastle BreakCastle");
        Assert.Equal("100", Label("UI_Popup_StageClear/getCrystalLabel"));
        Assert.Equal(600, User.crystal_amount);
        Assert.Contains("\"best_stage\":1,", SaveFile("user_info.json"));
        Run("tap UI_Popup_StageClear/toLobbyButton");
        Assert.True(Shown("UI_Lobby") && !Shown("UI_InGame"));
        Assert.Equal("STAGE 2", Label("UI_LobbyMenu/stageLabel"));
        Assert.Equal("600", Label("UI_Lobby/crystalLabel"));
    }

    [Fact]
    public void LosingTheCastleShowsTheFailPopupAndKeepsTheBestStage()
    {
        Play(1);
        Run("event AllyCastle BreakCastle");
        Assert.True(Shown("UI_Popup_StageFail"));
        Assert.False(Shown("UI_Popup_StageClear"));
        Run("tap UI_Popup_StageFail/toLobbyButton");
        Assert.Equal(0, User.best_stage);
        Assert.Equal(500, User.crystal_amount);
        Assert.Equal("STAGE 1", Label("UI_LobbyMenu/stageLabel"));
    }

    [Theory]
    [InlineData(false, 1f)]
    [InlineData(true, 2f)]
    public void PauseStopsTimeAndContinueRestoresTheChosenSpeed(bool fast, float scale)
    {
        Play(1);
        if (fast) Run("tap UI_InGame/fastBtn");
        Run("tap UI_InGame/pauseBtn");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("UI_Popup_Pause/themeObject[0]") && !Shown("UI_Popup_Pause/themeObject[1]"));
        Run("wait 12");
        Assert.Equal("10", Label("UI_InGame/timerLabel"));
        Run("tap UI_Popup_Pause/continueBtn");
        Assert.Equal(scale, Time.timeScale);
        Assert.False(Shown("UI_Popup_Pause"));
    }

    [Fact]
    public void GivingUpReturnsToTheLobbyAndEndsTheStage()
    {
        Play(1);
        Run("wait 12", "tap UI_InGame/pauseBtn", "tap UI_Popup_Pause/giveupBtn");
        Assert.True(Shown("UI_Lobby") && !Shown("UI_InGame") && !Shown("UI_Popup_Pause"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, Count("Enemy_00"));
        Run("wait 13");
        Assert.Equal(0, Count("Enemy_00"));
        Assert.Equal("STAGE 1", Label("UI_LobbyMenu/stageLabel"));
    }

    [Fact]
    public void FastButtonDoublesGameSpeedAndBack()
    {
        Play(1);
        Run("tap UI_InGame/fastBtn");
        Assert.Equal("x2", Label("UI_InGame/fastLabel"));
        Assert.Equal(2f, Time.timeScale);
        Run("wait 2");
        Assert.Equal("6", Label("UI_InGame/timerLabel"));
        Run("tap UI_InGame/fastBtn");
        Assert.Equal("x1", Label("UI_InGame/fastLabel"));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ChangeButtonSwitchesInsideAndOutsideViewsAndTheMinimapMoves()
    {
        Play(1);
        // Dragging the outside view left by half the screen moves the camera 7.5 right.
        Run("press 1000 360", "move 360 360", "release");
        Assert.Equal(27.5f, Camera.main.transform.position.x, 3);
        Run("tap UI_InGame/changeBtn");
        Assert.True(Shown("UI_InCastle") && !Shown("UI_OutCastle"));
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
        Assert.Equal(UIBasicSprite.Flip.Horizontally, Get<UISprite>("UI_InGame/changeBtn").flip);
        Run("tap UI_InCastle/mapBtn");
        Assert.True(Shown("UI_InCastle/minimap"));
        Assert.Equal(-2f, Camera.main.transform.position.x);
        Run("tap UI_InCastle/mapPositionChangeBtn");
        Assert.Equal(new Vector3(11992, -2433, -1000), Find("UI_InCastle/cameraObject").transform.localPosition);
        Assert.Equal("UI_Icon_PlayBackwards", Get<UIButton>("UI_InCastle/mapPositionChangeBtn").normalSprite);
        Run("tap UI_InGame/changeBtn");
        Assert.True(Shown("UI_OutCastle") && !Shown("UI_InCastle"));
        Assert.Equal(new Vector3(27.5f, 0, -10), Camera.main.transform.position);
        Assert.Equal(3.6f, Camera.main.orthographicSize);
        Run("tap UI_InGame/changeBtn");
        Assert.Equal(-2f, Camera.main.transform.position.x);
    }
}
