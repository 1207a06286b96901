using UnityEngine;

/// <summary>
/// Inspector references for the boss failure popup's labels and buttons.
/// </summary>
public class UI_Popup_SynevanFail : UI_Base
{
    public UILabel bossNameLabel;
    public UILabel failLabel;
    public UIButton restartBtn;
    public UIButton toLobbyBtn;
}
