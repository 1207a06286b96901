using UnityEngine;
namespace PelviNia.AndroidNativeAudio
{
    public class ANAMusicBackgroundPause : MonoBehaviour
    {
        //Need to Pause the music with Unity's Event
        private void OnApplicationPause(bool isPaused)
        {
            ANAMusic.OnApplicationPause(isPaused);
        }

    }
}
