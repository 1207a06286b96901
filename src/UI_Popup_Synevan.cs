using UnityEngine;

/// <summary>
/// Inspector references for the boss selection popup's close and ready buttons.
/// </summary>
public class UI_Popup_Synevan : UI_Base
{
    public UIButton closeBtn;
    public UIButton[] synevanReadyBtn;
}
