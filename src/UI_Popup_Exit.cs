/*
 * Field-only exit confirmation popup with yes and no buttons.
 */
using UnityEngine;

public class UI_Popup_Exit : UI_Base {

    public UIButton yesBtn;
    public UIButton noBtn;
}
