using UnityEngine;

/// <summary>
/// One upgrade row's labels, icon and buttons, which UI_Bind_UpgradeList fills and wires.
/// </summary>
public class UI_UpgradeList : UI_Base
{
    public UILabel levelLabel;
    public UILabel contentsLabel;
    public UILabel valueLabel;
    public UILabel priceLabel;
    public UISprite iconSprite;
    public GameObject lvObject;
    public UIButton upgradeBtn;
    public UIButton skillEquipBtn;
}
