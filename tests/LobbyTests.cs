/*
 * Drives the lobby through scripted taps, holds, waits and key presses, then checks labels, the
 * saved JSON files and the game's singletons after each step. Restart rewrites the saved
 * user_info.json and boots again on the same save folder. Tests that need a changed saved user
 * therefore call StartToLobby first, to create the files, and Restart after it. Saved parses
 * user_info.json again on each read, so it shows what was last written to disk rather than what is
 * held in memory. The cases cover first-start seeding, offline and per-minute colony income, the
 * stage picker, options, cloud save and load, help pages and the back key.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Firebase.Analytics;
using GooglePlayGames;
using Newtonsoft.Json;
using PelviNia.AndroidNativeAudio;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    // Starts again on the same save folder after an edit of the saved user_info.json.
    string Restart(Action<UserInfo> edit)
    {
        // The file is read before it is edited, so a start must already have created it;
        // File.ReadAllText throws FileNotFoundException when it is missing.
        var path = Path.Combine(save, "Info", "user_info.json");
        var info = JsonConvert.DeserializeObject<UserInfo>(File.ReadAllText(path));
        edit(info);
        // The edited object replaces the whole file, so the start below reads the edit as its
        // saved state.
        File.WriteAllText(path, JsonConvert.SerializeObject(info));
        return StartToLobby();
    }

    /// <summary>
    /// The format uses no zero padding, and InvariantCulture keeps the separators fixed. If the
    /// clock reads 14:30:00, Stamp(100.1) subtracts 100 minutes 6 seconds and gives a time part of
    /// "12:49:54". A negative minutesAgo gives a time in the future.
    /// </summary>
    static string Stamp(double minutesAgo) => DateTime.Now.AddMinutes(-minutesAgo).ToString("yyyy/M/d H:m:s", CultureInfo.InvariantCulture);

    /// <summary>
    /// Each access parses the file again, so two reads in one test can differ if the game saved in
    /// between.
    /// </summary>
    UserInfo Saved => JsonConvert.DeserializeObject<UserInfo>(SaveFile("user_info.json"));

    [Fact]
    public void FirstStartSeedsTheSaveAndASecondStartReadsIt()
    {
        // StartToLobby returns the run's output text. On the first start the marker string is
        // absent, and after Restart at the bottom of this test it is present.
        Assert.DoesNotContain("기존 유저", StartToLobby());
        foreach (var f in new[] { "user_info", "user_upgrade_info", "user_colony_info", "user_item_info", "user_achievements_info" })
            Assert.True(File.Exists(Path.Combine(save, "Info", f + ".json")), f);
        // A seeded save starts at 500 crystals. Other tests below build on that number.
        Assert.Equal(500, Saved.crystal_amount);
        // daily_checker holds today's date as a yyyyMMdd integer.
        Assert.Equal(int.Parse(DateTime.Now.ToString("yyyyMMdd")), Saved.daily_checker);
        Assert.True(Shown("UI_Lobby/tutorialObject"));

        // Restart only rewrites the crystals. The lobby label shows them with a group separator,
        // 1234 as "1,234", and the tutorial object is no longer created.
        Assert.Contains("기존 유저", Restart(u => u.crystal_amount = 1234));
        Assert.Equal("1,234", Label("UI_Lobby/crystalLabel"));
        Assert.Null(Find("UI_Lobby/tutorialObject"));
    }

    // The offline colony reward: whole minutes since the last save times the rate, at most 360
    // minutes; a save time in the future takes a day's worth; under a minute gives nothing.
    [Theory]
    [InlineData(100.1, "오프라인 보상", "500", 1000)]
    [InlineData(500, "오프라인 보상", "1,800", 2300)]
    [InlineData(-10, "시간 조작 감지", "-7,200", -6700)]
    [InlineData(0.5, null, null, 500)]
    public void OfflineColonyRewardOnReturn(double minutesAgo, string title, string amount, int crystals)
    {
        // This first start only creates the save files that Restart then edits.
        StartToLobby();
        Restart(u => { u.colony_reward_minutePerCrystal = 5; u.last_save_time = Stamp(minutesAgo); });
        // At 5 crystals a minute, 100.1 minutes counts 100 whole minutes: 500 + 500 = 1000. 500
        // minutes is capped at 360: 500 + 1800 = 2300. A save 10 minutes in the future counts
        // -1440 minutes: 500 - 7200 = -6700. Half a minute pays nothing and opens no popup.
        Assert.Equal(crystals, User.crystal_amount);
        // The format string puts a minus in front of negatives as well, so -6700 shows as
        // "-6,700".
        Assert.Equal(crystals.ToString("###,###,##0"), Label("UI_Lobby/crystalLabel"));
        if (title == null)
        {
            Assert.Null(Find("UI_Popup_AccessReward"));
            return;
        }
        Assert.Equal(title, Label("UI_Popup_AccessReward/offlineLabel"));
        Assert.Equal(amount, Label("UI_Popup_AccessReward/rewardLabel"));
        Assert.Equal(crystals, Saved.crystal_amount);
        // Achievement 3 gains the offline amount with negatives clamped to zero, for 500, 1800, 0
        // and 0 across the four cases.
        Assert.Equal(Math.Max(0, crystals - 500), DataManager.Instance.achieveInfoList[3].achievements_value);
        Run("tap UI_Popup_AccessReward/closeBtn");
        Assert.Null(Find("UI_Popup_AccessReward"));
    }

    [Fact]
    public void ColoniesPayTheirCrystalsEachMinute()
    {
        StartToLobby();
        User.colony_reward_minutePerCrystal = 7;
        // At 7 crystals a minute the label is still 500 after 58 seconds, 507 after 60 and 514
        // after 120, so income is paid once per whole minute.
        Run("wait 58");
        Assert.Equal("500", Label("UI_Lobby/crystalLabel"));
        Run("wait 2");
        Assert.Equal("507", Label("UI_Lobby/crystalLabel"));
        Run("wait 60");
        Assert.Equal(514, User.crystal_amount);
    }

    [Fact]
    public void CheatButtonAddsCrystalsAndDiamonds()
    {
        StartToLobby();
        Run("tap UI_Lobby/cheatButton");
        // The cheat adds 20000 crystals to the seeded 500 and 3000 diamonds to the seeded 300. It
        // also logs its analytics event last.
        Assert.Equal("20,500", Label("UI_Lobby/crystalLabel"));
        Assert.Equal("3,300", Label("UI_Lobby/diamondLabel"));
        Assert.Equal(3300, User.diamond_amount);
        Assert.Equal("EVENT_DEV_CHEAT_PLAY", FirebaseAnalytics.Events.Last());
    }

    /// <summary>
    /// Reads a lobby-menu button's sprite colour. In these tests grey marks a bound that has been
    /// reached and white a step still possible.
    /// </summary>
    Color Tint(string button) => Get<UISprite>("UI_LobbyMenu/" + button).color;

    [Fact]
    public void StageSelectStaysWithinOneToBestStagePlusOne()
    {
        StartToLobby();
        // With best_stage 3 the picker opens at 4, the highest allowed stage, and next is already
        // grey.
        Restart(u => u.best_stage = 3);
        Assert.Equal("STAGE 4", Label("UI_LobbyMenu/stageLabel"));
        Assert.Equal(Color.grey, Tint("nextButton"));
        Run("tap UI_LobbyMenu/nextButton");
        Assert.Equal("STAGE 4", Label("UI_LobbyMenu/stageLabel"));
        Run("tap UI_LobbyMenu/prevButton");
        Assert.Equal("STAGE 3", Label("UI_LobbyMenu/stageLabel"));
        Assert.Equal(Color.white, Tint("nextButton"));
        // From stage 3 the three taps go to 2, to 1, and then stay at 1. Only then does prev turn
        // grey.
        Run("tap UI_LobbyMenu/prevButton", "tap UI_LobbyMenu/prevButton", "tap UI_LobbyMenu/prevButton");
        Assert.Equal("STAGE 1", Label("UI_LobbyMenu/stageLabel"));
        Assert.Equal(Color.grey, Tint("prevButton"));
        Run("tap UI_LobbyMenu/nextButton");
        Assert.Equal("STAGE 2", Label("UI_LobbyMenu/stageLabel"));
        Assert.Equal(Color.white, Tint("prevButton"));
    }

    // Held past a second, prev and next step every physics step up to the bounds; the finger
    // slides off before letting go, so no tap adds to it.
    [Fact]
    public void HoldingPrevOrNextRepeats()
    {
        StartToLobby();
        Restart(u => u.best_stage = 20);
        Run("press UI_LobbyMenu/prevButton", "wait 0.9");
        // After 0.9 seconds the hold has not yet repeated, so the stage is still 21, which is
        // best_stage + 1.
        Assert.Equal("STAGE 21", Label("UI_LobbyMenu/stageLabel"));
        Run("wait 1.5", "move 0 0", "release");
        // Another 1.5 seconds of holding steps down through all 20 stages and stops at 1, which is
        // the lower bound.
        Assert.Equal("STAGE 1", Label("UI_LobbyMenu/stageLabel"));
        Run("press UI_LobbyMenu/nextButton", "wait 2", "move 0 0", "release");
        Assert.Equal("STAGE 21", Label("UI_LobbyMenu/stageLabel"));
        Assert.Equal(Color.grey, Tint("nextButton"));
    }

    // Holding the stage label opens the number pad (its release starts no stage); a stage out of 1 .. best_stage + 1 shows the popup.
    [Fact]
    public void HoldingTheStageLabelTypesAStage()
    {
        StartToLobby();
        Restart(u => u.best_stage = 5);
        // The pad opens after 1.2 seconds and 3 is typed. The stage becomes 3 and, as
        // isPlayingGame shows, no fight starts.
        Run("press UI_LobbyMenu/stageButton", "wait 1.2", "release", "type 3");
        Assert.Equal("STAGE 3", Label("UI_LobbyMenu/stageLabel"));
        Assert.False(Launcher.isPlayingGame);
        // 7 is above best_stage + 1 = 6, so the stage stays at 3 and the stage-select popup opens
        // instead.
        Run("press UI_LobbyMenu/stageButton", "wait 1.2", "move 0 0", "release", "type 7");
        Assert.Equal("STAGE 3", Label("UI_LobbyMenu/stageLabel"));
        Assert.True(Shown("UI_Lobby/UI_Popup_StageSelect"));
        Run("tap UI_Popup_StageSelect/okBtn");
        Assert.Null(Find("UI_Popup_StageSelect"));
    }

    [Fact]
    public void OptionSlidersSetTheVolumes()
    {
        StartToLobby();
        // Opening options plays one sound effect and produces no other output.
        Assert.Equal("AudioSource PlayOneShot: Sound/SFX_4\n", Run("tap UI_Lobby/settingButton"));
        Assert.Equal(1f, Get<UISlider>("UI_Popup_Option/mainSoundSlider").value);
        Run("slide UI_Popup_Option/mainSoundSlider 0.3", "slide UI_Popup_Option/sfxSoundSlider 0.6");
        var sound = App.Instance.sound;
        Assert.Equal(0.3f, sound.mainVolume);
        // The main slider sets mainVolume and the volume of the last two ANAMusic players, at
        // index ^2 and ^1.
        Assert.Equal(0.3f, ANAMusic.players[^2].AndroidJavaObject.volume);
        Assert.Equal(0.3f, ANAMusic.players[^1].AndroidJavaObject.volume);
        Assert.Equal(0.6f, sound.sfxVolume);
        // sfxSource is a private field of the sound object, so it is read through Private.
        Assert.Equal(0.6f, Private<AudioSource>(sound, "sfxSource").volume);
        Run("tap UI_Popup_Option/closeBtn");
        Assert.Null(Find("UI_Popup_Option"));
    }

    [Fact]
    public void CloudLoadUndoesWhatCameAfterTheSaveAndRestarts()
    {
        StartToLobby();
        Run("tap UI_Lobby/settingButton", "tap UI_Popup_Option/saveBtn");
        // Index 0 of the save popup's info objects is shown on success, and index 1 stays hidden.
        Assert.True(Shown("UI_Popup_Save/saveInfoObject[0]"));
        Assert.False(Shown("UI_Popup_Save/saveInfoObject[1]"));
        Run("tap UI_Popup_Save/okBtn", "tap UI_Popup_Option/closeBtn", "tap UI_Lobby/cheatButton");
        // The cheat runs after the cloud save, so the load below should undo its 20000 crystals.
        Assert.Equal(20500, User.crystal_amount);

        Run("tap UI_Lobby/settingButton", "tap UI_Popup_Option/loadBtn", "tap UI_Popup_LoadConfirm/okBtn");
        Assert.True(Shown("UI_Popup_Load/loadInfoObject[0]"));
        Assert.True(Launcher.loadingDim.activeSelf);
        // Before the load popup is closed and while the loading dim is still up, both memory and
        // disk are already back at the saved 500.
        Assert.Equal(500, User.crystal_amount);
        Assert.Equal(500, Saved.crystal_amount);
        // After ok, three seconds are waited for the restart. The lobby then shows the restored
        // 500 crystals and 300 diamonds, the dim is gone and the music player at ^2 is playing
        // again.
        Run("tap UI_Popup_Load/okBtn", "wait 3");
        Assert.Equal("500", Label("UI_Lobby/crystalLabel"));
        Assert.Equal("300", Label("UI_Lobby/diamondLabel"));
        Assert.False(Launcher.loadingDim.activeSelf);
        Assert.True(ANAMusic.players[^2].AndroidJavaObject.isPlaying);
    }

    [Theory]
    [InlineData(false, "Player", "저장된 데이터가 없습니다.")]
    [InlineData(true, "로그인안됨", "[F30B0B]인터넷 연결을 확인하세요.")]
    public void CloudLoadWithoutDataAndSaveSignedOut(bool refused, string user, string message)
    {
        // SignInRefused is static, so the finally block below resets it and later tests start
        // signed in.
        PlayGamesPlatform.SignInRefused = refused;
        try
        {
            StartToLobby();
            Assert.Equal(user, Label("UI_Lobby/testLabel"));
            Run("tap UI_Lobby/settingButton", "tap UI_Popup_Option/loadBtn", "tap UI_Popup_LoadConfirm/okBtn");
            // A signed-in user with no cloud data gets one message. A refused sign-in gets
            // another, which starts with a bracketed hex colour prefix. Either way index 1 of the
            // load info objects is shown and crystals stay at 500.
            Assert.Equal(message, Label("UI_Popup_Load/poplabel"));
            Assert.True(Shown("UI_Popup_Load/loadInfoObject[1]"));
            Assert.False(Launcher.loadingDim.activeSelf);
            Assert.Equal(500, User.crystal_amount);
            Run("tap UI_Popup_Option/saveBtn");
            // Saving while signed in shows index 0, the success object. Saving after a refused
            // sign-in shows index 1.
            Assert.Equal(!refused, Shown("UI_Popup_Save/saveInfoObject[0]"));
            Assert.Equal(refused, Shown("UI_Popup_Save/saveInfoObject[1]"));
        }
        finally { PlayGamesPlatform.SignInRefused = false; }
    }

    [Fact]
    public void RankingShowsTheBestClearedStage()
    {
        StartToLobby();
        // No stage has been cleared yet, so the leaderboard has no scores.
        Assert.Contains("LEADERBOARD_ID_PLACEHOLDER: no scores", Run("tap UI_Lobby/rankingButton"));
        // Stage 1 is started, and it is won at once by breaking the enemy castle. The test then
        // returns to the lobby so the ranking can list that clear.
        Run("tap UI_LobbyMenu/stageButton", "tap UI_Popup_StageThemeInfo/closeBtn", "event EnemyCastle BreakCastle",
            "tap UI_Popup_StageClear/toLobbyButton");
        Assert.Contains("LEADERBOARD_ID_PLACEHOLDER: 1. Player 1", Run("tap UI_Lobby/rankingButton"));
    }

    // Eight topics each open at page 1; the tutorial ends with the last; paging shows its pages, and
    // the InGame topic's page 10 (sprite InGame9) completes achievement 0 once.
    [Fact]
    public void HelpTopicsAndPages()
    {
        StartToLobby();
        Run("tap UI_Lobby/helpingButton");
        var topics = DataManager.Instance.GetDataList<HelpData>();
        for (int i = 0; i < 8; i++)
        {
            Run("tap UI_Popup_HelpList/arrHelpBtn[" + i + "]");
            Assert.Equal(topics[i].top_name, Label("UI_Popup_Help/helpLabel"));
            Assert.Equal(topics[i].res_name + "0", Get<UISprite>("UI_Popup_Help/helpSprite").spriteName);
            Assert.Equal("1", Label("UI_Popup_Help/indexLabel"));
            Assert.False(Shown("UI_Popup_Help/prevBtn"));
            // The tutorial object stays until the eighth topic, index 7, is opened. That topic is
            // left open for the paging below.
            Assert.Equal(i < 7, Find("UI_Lobby/tutorialObject") != null);
            if (i < 7) Run("tap UI_Popup_Help/closeBtn");
        }
        // Nine taps move from page 1 to page 10. The sprite is res_name followed by page - 1,
        // which gives "InGame9" here.
        for (int page = 2; page <= 10; page++) Run("tap UI_Popup_Help/nextBtn");
        Assert.Equal("10", Label("UI_Popup_Help/indexLabel"));
        Assert.Equal("InGame9", Get<UISprite>("UI_Popup_Help/helpSprite").spriteName);
        Assert.False(Shown("UI_Popup_Help/nextBtn"));
        // Reaching the last page sets achievement 0 to 1 and saves it. Going back and forward to
        // page 10 again, as below, leaves it at 1.
        Assert.Equal(1, DataManager.Instance.achieveInfoList[0].achievements_value);
        Assert.Contains("\"achievements_value\":1", SaveFile("user_achievements_info.json"));
        Assert.True(Shown("UI_LobbyMenu/achieveMark"));
        Run("tap UI_Popup_Help/prevBtn", "tap UI_Popup_Help/nextBtn");
        Assert.Equal(1, DataManager.Instance.achieveInfoList[0].achievements_value);
        Run("tap UI_Popup_Help/prevBtn");
        Assert.Equal("9", Label("UI_Popup_Help/indexLabel"));
        Assert.Equal("InGame8", Get<UISprite>("UI_Popup_Help/helpSprite").spriteName);
        Assert.True(Shown("UI_Popup_Help/nextBtn"));
        Run("tap UI_Popup_Help/closeBtn", "tap UI_Popup_HelpList/closeBtn");
        Assert.Null(Find("UI_Popup_HelpList"));
    }

    [Fact]
    public void CreditsOpenAndClose()
    {
        StartToLobby();
        Run("tap UI_Lobby/creditButton");
        Assert.True(Shown("UI_Lobby/UI_Popup_Credit"));
        Run("tap UI_Popup_Credit/closeBtn");
        Assert.Null(Find("UI_Popup_Credit"));
    }

    [Fact]
    public void BackKeyAsksBeforeQuitting()
    {
        StartToLobby();
        // Escape pauses the music, shows the exit popup and sets timeScale to 0.
        Assert.Contains("MediaPlayer pause: Sound/BGM_0", Run("key escape"));
        Assert.True(Shown("UI_IngameFull/UI_Popup_Exit"));
        Assert.Equal(0f, Time.timeScale);
        Run("key escape");
        // A second escape while the popup is open must not create another popup, which would be
        // found under the "#1" suffix.
        Assert.Null(Find("UI_Popup_Exit#1"));
        Assert.Contains("MediaPlayer start: Sound/BGM_0", Run("tap UI_Popup_Exit/noBtn"));
        Assert.Null(Find("UI_Popup_Exit"));
        Assert.Equal(1f, Time.timeScale);
        Run("key escape", "tap UI_Popup_Exit/yesBtn");
        // Only the yes button sets the test game's Quit flag.
        Assert.True(game.Quit);
    }

    [Fact]
    public void MusicPausesWhileTheAppIsPaused()
    {
        StartToLobby();
        // Pausing and resuming the app each produce exactly one media-player line.
        Assert.Equal("MediaPlayer pause: Sound/BGM_0\n", Run("pause"));
        Assert.Equal("MediaPlayer start: Sound/BGM_0\n", Run("resume"));
    }
}
