/*
 * Field-only stage clear popup with clear and crystal labels.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_StageClear : UI_Base {
    public UIButton toLobbyButton;
    public UILabel clearLabel;
    public UILabel getCrystalLabel;
    public UITable crystalTable;
}
