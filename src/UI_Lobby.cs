/*
 * Field-only lobby view, holding the menu, setting, ranking, help and credit buttons, the currency
 * labels, and debug and tutorial objects.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Lobby : UI_Base {
    public UIButton menuButton;
    public UIButton settingButton;
    public UIButton rankingButton;
    public UIButton helpingButton;
    public UIButton creditButton;
    public Animation menuAnim;
    public UILabel crystalLabel;
    public UILabel diamondLabel;

    //디버그
    public UIButton cheatButton;
    public UILabel testLabel;
    public GameObject tutorialObject;
    public UIPanel menuPanel;
}
