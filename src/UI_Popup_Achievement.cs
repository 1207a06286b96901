/*
 * Field-only achievement popup with its grid and close button.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_Achievement : UI_Base
{
    public UIGrid achieveGrid; //업적 표시해줄 그리드
    public UIButton closeBtn;
}
