/*
 * Field-only view for the in-game HUD: timer, speed and pause buttons, gold and four jewel labels,
 * HP bars, and warning or status objects.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_InGame : UI_Base {
    public UIButton changeBtn;
    public UIButton pauseBtn;
    public UILabel timerLabel;
    public UIButton fastBtn;
    public UILabel fastLabel;
    public UILabel goldLabel;
    public UILabel brownLabel;
    public UILabel blueLabel;
    public UILabel grayLabel;
    public UILabel greenLabel;
    public UISlider[] arrHpBar;
    public UILabel[] arrHpLabel;
    public GameObject warningSprite;
    public GameObject attackUPObject;
    public GameObject repairObject;
    public GameObject downObject;
}
