/*
 * Field-only load confirmation popup with OK and cancel buttons.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_LoadComfirm : UI_Base {
    public UIButton okBtn;
    public UIButton noBtn;

}
