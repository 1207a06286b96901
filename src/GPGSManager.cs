/*
 * Connects the game to Google Play Games and Firebase Analytics, and keeps one cloud saved game in
 * step with DataManager. Init has to run before SignIn, because Activate makes Play Games the
 * Social.Active platform that Social.localUser signs in against. SaveData and LoadData both open
 * the saved game through OpenSavedGame, then write or read its bytes as UTF-8 text. Each step that
 * fails reports through onComplete and stops there.
 */
using System;
using System.Text;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using Firebase.Analytics;
using Newtonsoft.Json;

/// <summary>
/// Google Play Games sign-in and cloud save (one saved game holding DataManager's CloudSaveInfo),
/// and the Firebase Analytics login.
/// </summary>
public class GPGSManager : MonoBehaviour
{
    const string saveName = "CloudSave";

    public void Init()
    {
        // EnableSavedGames has to be set here, or the SavedGame client that SaveData and LoadData
        // use is not available.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void SignIn(Action<bool> onComplete)
    {
        Social.localUser.Authenticate(onComplete);
    }

    public void FireBaseInit(string id, Action onComplete)
    {
        FirebaseAnalytics.SetUserId(id);
        onComplete();
    }

    public void AnalyticsLogin()
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
    }

    /// <summary>
    /// 클라우드 저장. 결과 : (저장 성공, 저장 성공)
    /// </summary>
    public void SaveData(Action<bool, bool> onComplete)
    {
        OpenSavedGame((status, game) =>
        {
            if (status != SavedGameRequestStatus.Success)
            {
                onComplete(false, false);
                return;
            }
            // The saved bytes are exactly DataManager's MakeCloudSaveInfo string, encoded as
            // UTF-8.
            byte[] data = Encoding.UTF8.GetBytes(DataManager.Instance.MakeCloudSaveInfo());
            PlayGamesPlatform.Instance.SavedGame.CommitUpdate(game, new SavedGameMetadataUpdate.Builder().Build(), data, (status2, game2) =>
            {
                bool result = status2 == SavedGameRequestStatus.Success;
                onComplete(result, result);
            });
        });
    }

    /// <summary>
    /// 클라우드 불러오기. 결과 : (서비스 연결, 저장 데이터 존재); 데이터가 있으면 DataManager에 적용 후 호출
    /// </summary>
    public void LoadData(Action<bool, bool> onComplete)
    {
        OpenSavedGame((status, game) =>
        {
            if (status != SavedGameRequestStatus.Success)
            {
                onComplete(false, false);
                return;
            }
            PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game, (status2, data) =>
            {
                // An empty byte array means nothing has been saved yet, which gives (true, false);
                // a failed read gives (false, false).
                if (status2 != SavedGameRequestStatus.Success || data.Length == 0)
                {
                    onComplete(status2 == SavedGameRequestStatus.Success, false);
                    return;
                }
                // Json.NET fills CloudSaveInfo from the UTF-8 text, so malformed text throws here,
                // before onComplete is reached.
                CloudSaveInfo info = JsonConvert.DeserializeObject<CloudSaveInfo>(Encoding.UTF8.GetString(data));
                DataManager.Instance.LoadByCloudData(info.user_info, info.upgrade_info, info.colony_info, info.item_info, info.achievements_info);
                onComplete(true, true);
            });
        });
    }

    void OpenSavedGame(Action<SavedGameRequestStatus, ISavedGameMetadata> onOpened)
    {
        // If copies conflict, the one with the longest playtime is kept; ReadCacheOrNetwork lets a
        // cached copy answer without the network.
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveName, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, onOpened);
    }
}
