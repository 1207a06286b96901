// Stand-in for Google Play Games (GooglePlayGames, .BasicApi, .BasicApi.SavedGame): a local player
// whose sign-in fails while PlayGamesPlatform.SignInRefused is set, leaderboards and saved games
// kept as files under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static bool SignInRefused;
        public static string PlayerName = "Player";

        static PlayGamesPlatform instance;
        PlayGamesClientConfiguration config;
        PlayGamesLocalUser user = new PlayGamesLocalUser();

        PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            this.config = config;
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null) instance = new PlayGamesPlatform(new PlayGamesClientConfiguration());
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform(configuration);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public ISavedGameClient SavedGame
        {
            get { return config.EnableSavedGames ? new SavedGameClient() : null; }
        }

        internal static string FilePath(string kind, string name)
        {
            return Path.Combine(Application.persistentDataPath, kind + "_" + name);
        }

        // A leaderboard keeps the player's best score.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (user.authenticated)
            {
                string path = FilePath("Leaderboard", board);
                // Here scores stay in a local file, while Play Games submits them to the service's
                // leaderboard.
                if (!File.Exists(path) || score > long.Parse(File.ReadAllText(path)))
                    File.WriteAllText(path, score.ToString());
            }
            callback(user.authenticated);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            string path = FilePath("Leaderboard", leaderboardId);
            // This stub only logs, while Play Games opens its leaderboard screen.
            if (!user.authenticated)
                Debug.Log("ShowLeaderboardUI: not signed in");
            else if (!File.Exists(path))
                Debug.Log(string.Format("Leaderboard {0}: no scores", leaderboardId));
            else
                Debug.Log(string.Format("Leaderboard {0}: 1. {1} {2}", leaderboardId, user.userName, File.ReadAllText(path)));
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public string userName
        {
            get { return authenticated ? PlayGamesPlatform.PlayerName : ""; }
        }

        public string id
        {
            get { return authenticated ? "local_" + PlayGamesPlatform.PlayerName : ""; }
        }

        public void Authenticate(Action<bool> callback)
        {
            // Here the answer comes at once and depends only on SignInRefused, while Play Games
            // signs the player in through the service and calls back later.
            authenticated = !PlayGamesPlatform.SignInRefused;
            callback(authenticated);
        }
    }

    // Saved game <name> is the file SavedGame_<name>; signed out, every call answers AuthenticationError.
    class SavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get; set; }
            public string Filename { get; set; }
        }

        static SavedGameRequestStatus Check(ISavedGameMetadata game)
        {
            if (!PlayGamesPlatform.Instance.localUser.authenticated) return SavedGameRequestStatus.AuthenticationError;
            return game == null || game.IsOpen ? SavedGameRequestStatus.Success : SavedGameRequestStatus.BadInputError;
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // Here source and resolutionStrategy are ignored, because one local file never
            // conflicts; Play Games uses them to choose among conflicting cloud copies.
            SavedGameRequestStatus status = Check(null);
            callback(status, status == SavedGameRequestStatus.Success ? new Metadata { IsOpen = true, Filename = filename } : null);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Check(metadata);
            if (status != SavedGameRequestStatus.Success)
            {
                completedCallback(status, null);
                return;
            }
            // This local file takes the place of the cloud copy that Play Games keeps for the
            // player.
            string path = PlayGamesPlatform.FilePath("SavedGame", metadata.Filename);
            completedCallback(status, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        // The committed game is closed; the callback gets its new metadata.
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // Here updateForMetadata is ignored, while Play Games applies its description, image
            // and played time.
            SavedGameRequestStatus status = Check(metadata);
            if (status == SavedGameRequestStatus.Success)
            {
                File.WriteAllBytes(PlayGamesPlatform.FilePath("SavedGame", metadata.Filename), updatedBinaryData);
                ((Metadata)metadata).IsOpen = false;
            }
            callback(status, new Metadata { Filename = metadata.Filename });
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork }

    public class PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool savedGames;

            public Builder EnableSavedGames()
            {
                savedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
            }
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus { Success = 1, AuthenticationError = -3, BadInputError = -4 }

    public enum ConflictResolutionStrategy { UseLongestPlaytime }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
    }

    public class SavedGameMetadataUpdate
    {
        public class Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}
