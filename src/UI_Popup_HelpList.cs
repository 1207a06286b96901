/*
 * Field-only help list popup with a close button and help entry buttons.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_HelpList : UI_Base {
    public UIButton closeBtn;
    public UIButton[] arrHelpBtn;
}
