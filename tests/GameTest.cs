using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's statics and the engine stand-in are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, with a save folder of the test's own.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly GamePlayer game = new GamePlayer();
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    /// <summary>Starts the game and waits until the lobby shows (logo 3.5 s, title 5 s, fades).</summary>
    protected string StartToLobby()
    {
        game.Start(save);
        return Run("wait 11");
    }

    /// <summary>Runs the player's commands; a command the player refuses or a game exception fails the test.</summary>
    protected string Run(params string[] commands)
    {
        string all = "";
        foreach (var c in commands)
        {
            string output = game.Run(c);
            Assert.False(output.StartsWith("! ") || output.Contains("\n! "), c + " -> " + output);
            Assert.True(Engine.Exceptions.Count == 0, c + " -> " + string.Join("\n", Engine.Exceptions));
            all += output;
        }
        return all;
    }

    protected GameObject Find(string path) => game.Find(path);
    protected T Get<T>(string path) where T : Component => game.Find(path).GetComponent<T>();
    protected string Label(string path) => Get<UILabel>(path).text;
    protected bool Shown(string path) => game.Find(path) is GameObject go && go.activeInHierarchy;
    protected GameLauncher Launcher => game.Find("GameLauncher").GetComponent<GameLauncher>();
    protected UserInfo User => DataManager.Instance.userInfo;
    protected string SaveFile(string name) => File.ReadAllText(Path.Combine(save, "Info", name));

    /// <summary>Private state of a game object, where the screen shows no more than a label.</summary>
    protected static T Private<T>(object target, string field) =>
        (T)target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target);

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(save)) Directory.Delete(save, true);
    }
}
