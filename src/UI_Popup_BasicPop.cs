/*
 * Field-only basic popup holding just a close button.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_BasicPop : UI_Base {
    public UIButton closeBtn;
}
