using UnityEngine;
using PelviNia.AndroidNativeAudio;

/// <summary>
/// Ids 0 and 1 are the lobby and battle music, played one at a time through ANAMusic; every other
/// id is an effect clip "Sound/SFX_id" played through an AudioSource.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public float mainVolume = 1f;
    public float sfxVolume = 1f;

    AudioSource sfxSource;
    int[] arrMusicID = new int[2];
    int playingMusic = -1;

    /// <summary>
    /// 사운드 딜리게이트 연결
    /// </summary>
    public void Init()
    {
        sfxSource = gameObject.AddComponent<AudioSource>();
        for (int i = 0; i < arrMusicID.Length; i++)
        {
            arrMusicID[i] = ANAMusic.load("Sound/BGM_" + i);
            ANAMusic.setVolume(arrMusicID[i], mainVolume);
        }

        EventManager.Instance.onPlaySound = new SoundPlay(Play);
        EventManager.Instance.onPauseSound = new SoundPause(Pause);
        EventManager.Instance.onResumeSound = new SoundResume(Resume);
        EventManager.Instance.onStopSound = new SoundStop(Stop);
    }

    public void Play(int id)
    {
        if (id < arrMusicID.Length)
        {
            if (playingMusic != id && playingMusic != -1)
                Stop(playingMusic);
            playingMusic = id;
            ANAMusic.play(arrMusicID[id]);
        }
        else
        {
            sfxSource.PlayOneShot(Resources.Load<AudioClip>("Sound/SFX_" + id));
        }
    }

    /// <summary>
    /// 재생중인 음악 일시정지, 그 id 반환 (없으면 -1)
    /// </summary>
    int Pause()
    {
        if (playingMusic != -1)
            ANAMusic.pause(arrMusicID[playingMusic]);
        return playingMusic;
    }

    void Resume(int id)
    {
        if (id != -1)
            ANAMusic.play(arrMusicID[id]);
    }

    void Stop(int id)
    {
        ANAMusic.pause(arrMusicID[id]);
        ANAMusic.seekTo(arrMusicID[id], 0);
        if (playingMusic == id)
            playingMusic = -1;
    }

    public void SoundVolumeControl(string type, float value)
    {
        if (type == "BGM")
        {
            mainVolume = value;
            for (int i = 0; i < arrMusicID.Length; i++)
                ANAMusic.setVolume(arrMusicID[i], value);
        }
        else if (type == "SFX")
        {
            sfxVolume = value;
            sfxSource.volume = value;
        }
    }
}
