/*
 * Field-only colony info popup that UI_Bind_Colony.ColonyInfoView fills: arrTab[0] is the crystal
 * reward, and arrTab[1] shows the unit or skill reward.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_ColonyInfo : UI_Base {
    public UIButton closeBtn;
    public GameObject[] arrTab;
    public UIButton startBtn;

    public UISprite skillSprite;
    public UISprite characterSprite;
    public UILabel otherLabel;
    public UILabel crystalLabel;
    public UITable crystalTabel;
    public GameObject colonyInfoObject;

}
