/*
 * Field-only access reward popup with reward labels and a layout table.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_AccessReward : UI_Base {
    public UIButton closeBtn;
    public UILabel rewardLabel;
    public UILabel offlineLabel;
    public UITable tab;
}
