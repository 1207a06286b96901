/*
 * Field-only colony clear popup with reward tabs, unit or skill sprites and names, crystal reward,
 * and a lobby button.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_ColonyClear : UI_Base {
    public GameObject[] arrTab;
    public UISprite charaSprite;
    public UISprite skillSprite;
    public UILabel charaName;
    public UILabel skillName;
    public UILabel crystalReward;
    public UIButton toLobbyButton;
}
