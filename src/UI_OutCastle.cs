/*
 * Field-only view holding skill button objects and a range indicator.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_OutCastle : UI_Base {
    public GameObject[] arrSkillButtonObject;
    public GameObject setRange;
    public UISprite setSprite;
}
