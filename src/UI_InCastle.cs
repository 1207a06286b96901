/*
 * Declares inspector references for the in-castle screen: mannequin and jewel buttons, tab
 * buttons, four character tab groups, the minimap, a map button and a camera object. It has no
 * behavior of its own.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_InCastle : UI_Base {
    public UI_Bind_MannequinButton[] arrManneBtn;
    public UI_Bind_JewelButton[] arrJewelBtn;
    public UIButton[] arrTabBtn;
    public UIButton changeBtn;
    public UIButton mapBtn;
    public GameObject minimap;

    public UISprite BgSprite;
    public GameObject[] arrCharacterTab1;
    public GameObject[] arrCharacterTab2;
    public GameObject[] arrCharacterTab3;
    public GameObject[] arrCharacterTab4;
    public GameObject[] arrTab;
    public GameObject unitGrid;
    public UIButton mapPositionChangeBtn;
    public GameObject cameraObject;
}
