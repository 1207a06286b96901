/*
 * Field-only item row. UI_Bind_ItemInfo.ReinforceItem writes its stars, stack label and upgrade
 * sprite.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_ItemList : UI_Base {
    public GameObject[] arrStarObject;
    public UILabel stackLabel;
    public UISprite itemThumbnailSprite;
    public UIButton itemBtn;
    public GameObject newLabelObject;
    public GameObject itemUpgradeSprite;
}
