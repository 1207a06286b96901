/*
 * Field-only pause popup with give-up and continue buttons and theme objects.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_Pause : UI_Base {
    public UIButton giveupBtn;
    public UIButton continueBtn;
    public GameObject[] themeObject;
    public UITable themeTable;
}
