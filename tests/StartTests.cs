using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartGoesThroughLogoAndTitleToTheLobbyWithMusic()
    {
        StartToLobby();
        Assert.Equal("STAGE 1", Label("UI_LobbyMenu/stageLabel"));
        Assert.Equal("500", Label("UI_Lobby/crystalLabel"));
    }
}
