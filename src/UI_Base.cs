using UnityEngine;
using Firebase.Analytics;
using System;

public class UI_Base : MonoBehaviour {

    /// <summary>
    /// Optional: PlayPop and PlayAnimation do nothing when this is unassigned, but
    /// PlayAnimationByTimeZero and Update assume it is set.
    /// </summary>
    public Animation uiAnim;

    private float lastRealTime;
    private float realDeltaTime;
    private bool isAnim;
    private string animName;

    void Start() {
    }

    public void PlayPop()
    {
        if (uiAnim != null)
        {
            this.uiAnim.Play("UI_POP");
        }
    }
    
    public void PlayAnimation(string name)
    {
        if (uiAnim != null)
        {
            this.uiAnim.Play(name);
        }
    }

    /// <summary>
    /// Starts the named clip and drives it by real time so it keeps moving while Time.timeScale
    /// is zero, as during pause.
    /// </summary>
    public void PlayAnimationByTimeZero(string name)
    {
        lastRealTime = Time.realtimeSinceStartup;
        isAnim = true;
        animName = name;
        uiAnim.Play(animName);
        uiAnim[animName].time = 0.0f;
    }

    /// <summary>
    /// Runs every frame and keeps lastRealTime current, so the first step after
    /// PlayAnimationByTimeZero is only one frame of real time.
    /// </summary>
    void Update()
    {
        realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
        lastRealTime = Time.realtimeSinceStartup;

        if (isAnim && uiAnim.isPlaying)
        {
            // Advances the clip by real elapsed seconds; at 60 fps each frame adds about 0.0167
            // seconds regardless of time scale.
            uiAnim[animName].time += realDeltaTime;
        }
        else
        {
            
        }
    }

    /// <summary>
    /// 활성화
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 비활성화
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 파괴
    /// </summary>
    public void Close()
    {
        // Destroys the whole GameObject, not just this component; use Hide to keep it for reuse.
        UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// UI 부모 세팅
    /// </summary>
    public void SetUIParent(Transform parent)
    {
        this.transform.SetParent(parent);
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
    }
}
