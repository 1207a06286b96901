/*
 * Boots the game once and steps it through the logo, title and in-game scenes, keeping one App
 * alive across loads as Instance. Each scene change loads a scene asynchronously, then in the
 * completed callback finds that scene's root UI object and moves it under UI_Pivot at unit scale.
 * The dim sprite is faded by per-frame coroutines, and WaitForDelay chains the timed steps so each
 * fade-out runs before the next scene is shown. Start begins the flow with LOGO, whose callback
 * later requests TITLE; INGAME has to be requested by other code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class App : MonoBehaviour
{
    public enum eSceneType
    {
        NONE = -1,
        APP,
        LOGO,
        TITLE,
        INGAME,
    }

    /// <summary>
    /// Set by the first App to wake; a later instance leaves it unchanged.
    /// </summary>
    public static App Instance;

    public SoundManager sound;
    public UISprite dim;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;

        // Keeps this object, with its sound and dim references, alive through the scene loads that
        // ChangeScene triggers.
        DontDestroyOnLoad(this);

        Screen.SetResolution(1280, 720, true);
        Application.targetFrameRate = 60;
        sound = GetComponent<SoundManager>();
    }

    private void Start()
    {
        ChangeScene(eSceneType.LOGO);
    }

    public void ChangeScene(eSceneType sceneType)
    {
        switch (sceneType)
        {
            case eSceneType.LOGO:
                {
                    SceneManager.LoadSceneAsync("Logo").completed += (oper) =>
                    {
                        // The fade-in and the 2-second wait run at the same time; after 2s the
                        // fade-out starts, and 1.5s later the logo is destroyed and TITLE loads,
                        // so the logo shows for about 3.5s.
                        StartCoroutine(FadeIn(dim));

                        var uiLogo = GameObject.Find("UI_Logo");
                        var pivot = GameObject.Find("UI_Pivot");
                        uiLogo.transform.SetParent(pivot.transform);
                        uiLogo.transform.localScale = Vector3.one;

                        StartCoroutine(WaitForDelay(2f, () =>
                        {
                            StartCoroutine(FadeOut(dim));
                            StartCoroutine(WaitForDelay(1.5f, () =>
                            {
                                Destroy(uiLogo);
                                ChangeScene(eSceneType.TITLE);
                            }));
                        }));
                    };
                    break;
                }
            case eSceneType.TITLE:
                {
                    SceneManager.LoadSceneAsync("Title").completed += (oper) =>
                    {
                        StartCoroutine(FadeIn(dim));

                        var uiTitle = GameObject.Find("UI_Title");
                        var pivot = GameObject.Find("UI_Pivot");
                        uiTitle.transform.SetParent(pivot.transform);
                        uiTitle.transform.localScale = Vector3.one;
                    };
                    break;
                }
            case eSceneType.INGAME:
                {
                    // At 0.03 per frame the fade to opaque takes about 34 frames, roughly 0.57s at
                    // 60 fps, which ends inside the 1.5s wait.
                    StartCoroutine(FadeOut(dim));

                    StartCoroutine(WaitForDelay(1.5f, () =>
                    {
                        Camera.main.gameObject.SetActive(false);

                        var uiPivot = GameObject.Find("UI_Pivot");
                        // Removes the previous UI root, such as the title UI, which sits as child
                        // 0 of the pivot.
                        if (uiPivot.transform.childCount > 0)
                            Destroy(uiPivot.transform.GetChild(0).gameObject);
                        
                        // uiPivot is looked up before this load and reused as the new parent
                        // inside the callback.
                        SceneManager.LoadSceneAsync("Ingame").completed += (oper) =>
                        {
                            var uiIngameFull = GameObject.Find("UI_IngameFull");
                            uiIngameFull.transform.SetParent(uiPivot.transform);
                            uiIngameFull.transform.localScale = Vector3.one;

                            StartCoroutine(FadeIn(dim));
                            sound.Play(0);
                        };
                    }));
                    break;
                }
        }
    }

    public IEnumerator WaitForDelay(float seconds, System.Action onComplete)
    {
        yield return new WaitForSeconds(seconds);
        onComplete();
    }

    IEnumerator FadeOut(UISprite sprite)
    {
        while (true)
        {
            // The loop ends on the first frame alpha reaches 1.0, so the last step can overshoot
            // it.
            sprite.alpha += 0.03f;

            if (sprite.alpha >= 1.0f)
                break;

            yield return null;
        }
    }

    IEnumerator FadeIn(UISprite sprite)
    {
        while (true)
        {
            sprite.alpha -= 0.03f;

            if (sprite.alpha <= 0.0f)
                break;

            yield return null;
        }
    }
}
