/*
 * Field-only stage fail popup holding a lobby return button.
 */
using UnityEngine;
using Firebase.Analytics;


public class UI_Popup_StageFail : UI_Base {
    public UIButton toLobbyButton;
}
