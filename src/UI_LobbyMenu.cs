/*
 * Field-only lobby menu, holding the stage selection buttons and label, feature buttons, and the
 * item and achievement mark objects.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_LobbyMenu : UI_Base {
    public UIButton stageButton;
    public UIButton prevButton;
    public UIButton nextButton;
    public UILabel stageLabel;
    public UIButton upgradeButton;
    public UIButton itemButton;
    public UIButton achieveButton;
    public UIButton synevanButton;
    public UIButton colonyButton;
    public UIButton randomBoxButton;
    public GameObject itemMark;
    public GameObject achieveMark;

}
