/*
 * Field-only stage theme popup with a close button and theme objects.
 */
using UnityEngine;

public class UI_Popup_StageThemeInfo : UI_Base {
    public UIButton closeBtn;
    public GameObject[] themeObject;
    public UITable themeTable;
}
