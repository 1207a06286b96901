/*
 * Plays one of several legacy lobby animations on request, and can rewind all of them to their
 * first frame and hide them.
 */
using UnityEngine;

public class LobbyAnimationSelecter : MonoBehaviour
{
    public Animation[] arrAnim;

    private int indexNumber;
    
    private string animName;

    private void Awake()
    {
        animName = "lobby_animation{0}";
    }

    public void PlayAnimation(int index)
    {
        // Clip names are 1-based, so index 0 plays "lobby_animation1".
        string name = string.Format(animName, (index + 1));

        arrAnim[index].gameObject.SetActive(true);
        arrAnim[index].Play(name);
    }

    public void AnimationReset()
    {
        for(int i = 0; i < arrAnim.Length; i++)
        {
            string name = string.Format(animName, (i + 1));

            // Play, Stop, then sampling the enabled state poses the object at the clip's first
            // frame before it is hidden.
            arrAnim[i].Play(name);
            arrAnim[i].Stop();
            arrAnim[i][name].enabled = true;
            arrAnim[i].Sample();
            arrAnim[i][name].enabled = false;

            arrAnim[i].gameObject.SetActive(false);
        }
    }
}
