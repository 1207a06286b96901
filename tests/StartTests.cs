/*
 * Starts the game from a save and checks the boot path: the logo at one second, the title by five,
 * then the lobby with its stage, crystal and diamond labels, the Firebase login and the lobby
 * music.
 */
using System.Linq;
using Firebase.Analytics;
using PelviNia.AndroidNativeAudio;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartGoesThroughLogoAndTitleToTheLobbyWithMusic()
    {
        game.Start(save);
        Run("wait 1");
        Assert.True(Shown("UI_Logo"));
        Run("wait 4");
        Assert.True(Shown("UI_Title"));
        Assert.False(Shown("UI_Lobby"));
        // Run returns the audio log written during this wait, and that log is searched for the
        // lobby track's start.
        string heard = Run("wait 6");
        Assert.Equal("STAGE 1", Label("UI_LobbyMenu/stageLabel"));
        Assert.Equal("500", Label("UI_Lobby/crystalLabel"));
        Assert.Equal("300", Label("UI_Lobby/diamondLabel"));
        // Signed in: the player's name, and the Firebase login.
        Assert.Equal("Player", Label("UI_Lobby/testLabel"));
        Assert.Equal("local_Player", FirebaseAnalytics.UserId);
        Assert.Equal("login", FirebaseAnalytics.Events.Last());
        Assert.Contains("MediaPlayer start: Sound/BGM_0", heard);
        Assert.False(ANAMusic.players[^1].AndroidJavaObject.isPlaying);
    }
}
