/*
 * Bundles a native Android media player handle with its numeric ID, a background-play flag and two
 * pause flags; the constructor stores the first three and starts both pause flags as false.
 */
using UnityEngine;
namespace PelviNia.AndroidNativeAudio
{
    public class AndroidMediaPlayer
    {
        public AndroidJavaObject AndroidJavaObject;
        public int ID;
        public bool PlayInBackground;

        public bool IsAllPaused = false;
        public bool WasPlaying = false;

        public AndroidMediaPlayer(AndroidJavaObject androidJavaObject, int id, bool playInBackground)
        {
            AndroidJavaObject = androidJavaObject;
            ID = id;
            PlayInBackground = playInBackground;
            IsAllPaused = false;
            WasPlaying = false;
        }
    }
}
