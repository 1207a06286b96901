/*
 * Plays the title clip, creates the managers, loads data and sound, then moves to the in-game
 * scene after a delay of 5.
 */
using UnityEngine;

public class Title : MonoBehaviour
{
    public Animation anim;

    private void Awake()
    {
        anim.Play("title_animation");

        new DataManager();
        DataManager.Instance.LoadData();

        new ResourceManager();
        new EventManager();

        App.Instance.sound.Init();

        StartCoroutine(App.Instance.WaitForDelay(5, delegate ()
        {
            App.Instance.ChangeScene(App.eSceneType.INGAME);
        }));
    }
}
