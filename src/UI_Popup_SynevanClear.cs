using UnityEngine;

/// <summary>
/// Inspector references for the boss clear popup: name, reward labels, item sprite, buttons and
/// daily reward object.
/// </summary>
public class UI_Popup_SynevanClear : UI_Base
{
    public UILabel bossNameLabel;
    public UIButton restartBtn;
    public UIButton toLobbyBtn;
    public GameObject itemObject;
    public UILabel diamondLabel;
    public UISprite itemSprite;
    public UITable rewardTable;
    public GameObject dailyReward;
}
