// Stand-in for the Android Native Audio plug-in's ANAMusic. In Unity the plug-in's C# compiles with
// the game scripts, so this file does too: each music is the game's AndroidMediaPlayer over an
// AndroidJavaObject media player.
using System.Collections.Generic;
using UnityEngine;

namespace PelviNia.AndroidNativeAudio
{
    public static class ANAMusic
    {
        public static readonly List<AndroidMediaPlayer> players = new List<AndroidMediaPlayer>();

        // Returns the music's id.
        public static int load(string audioFile, bool playInBackground = false)
        {
            AndroidJavaObject mediaPlayer = new AndroidJavaObject("android.media.MediaPlayer");
            mediaPlayer.Call("setDataSource", audioFile);
            players.Add(new AndroidMediaPlayer(mediaPlayer, players.Count, playInBackground));
            return players.Count - 1;
        }

        public static void play(int musicID)
        {
            players[musicID].AndroidJavaObject.Call("start");
        }

        public static void pause(int musicID)
        {
            players[musicID].AndroidJavaObject.Call("pause");
        }

        public static void seekTo(int musicID, int msec)
        {
            players[musicID].AndroidJavaObject.Call("seekTo", msec);
        }

        public static void setVolume(int musicID, float volume)
        {
            players[musicID].AndroidJavaObject.Call("setVolume", volume, volume);
        }

        public static bool isPlaying(int musicID)
        {
            return players[musicID].AndroidJavaObject.Call<bool>("isPlaying");
        }

        // Pauses the playing musics not set to play in background, and resumes them after.
        public static void OnApplicationPause(bool isPaused)
        {
            foreach (AndroidMediaPlayer player in players)
            {
                if (player.PlayInBackground) continue;
                if (isPaused)
                {
                    player.WasPlaying = isPlaying(player.ID);
                    if (player.WasPlaying) pause(player.ID);
                    player.IsAllPaused = true;
                }
                else if (player.IsAllPaused)
                {
                    if (player.WasPlaying) play(player.ID);
                    player.IsAllPaused = false;
                    player.WasPlaying = false;
                }
            }
        }
    }
}
