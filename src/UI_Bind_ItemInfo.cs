/*
 * Item detail popup. Init shows the item's sprite, star level, stack count, lock state and
 * formatted description from its ItemInfo. The reinforce button calls ReinforceItem, which raises
 * the level when the stack is full. It then copies the change onto the linked UI_ItemList row,
 * saves, and refreshes the marks.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Bind_ItemInfo : UI_Base {
    public UIButton reinforceBtn;
    public UISprite itemSprite;
    public GameObject[] arrStarObject;
    public UILabel stackLabel;
    public UILabel itemNameLabel;
    public UILabel itemDiscriptionLabel;
    public UIButton closeBtn;
    public GameObject lockObject;
    public UISprite charSprite;
    public UISprite skillSprite;
    ItemData itemData;
    UI_ItemList itemList;

    void Awake() {
        //강화 버튼
        reinforceBtn.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(20);
            ReinforceItem();
        }));
    }

    public void Init(ItemData data, UI_ItemList itemList) {
        itemData = data;
        this.itemList = itemList;

        itemSprite.spriteName = itemData.res_name;
        //스프라이트 변경되는 부분

        ItemInfo itemInfo = DataManager.Instance.GetItemInfo(itemData.id);
        // Star i is lit when i < item_level, so level 2 lights the first two of three stars.
        for (int i = 0; i < 3; i++) {
            int id = i;
            if (id < itemInfo.item_level) {
                arrStarObject[id].SetActive(true);
            }
            else {
                arrStarObject[id].SetActive(false);
            }
        }
        stackLabel.text = itemInfo.item_amount.ToString();

        // Reinforcing unlocks only at exactly 25 items for level 0, 50 for level 1 and 75 for
        // level 2. Level 3 never matches, so it is the last level.
        if ((itemInfo.item_level == 0 && itemInfo.item_amount == 25) || (itemInfo.item_level == 1 && itemInfo.item_amount == 50) ||
            (itemInfo.item_level == 2 && itemInfo.item_amount == 75)) {
            lockObject.SetActive(false);
        }
        else {
            lockObject.SetActive(true);
        }
        // Theme 4 shows the skill sprite; every other theme shows the character sprite.
        if (itemData.item_theme == 4) {
            charSprite.gameObject.SetActive(false);
            skillSprite.gameObject.SetActive(true);
            skillSprite.spriteName = itemData.object_res_name;
        }
        else {
            charSprite.gameObject.SetActive(true);
            skillSprite.gameObject.SetActive(false);
            charSprite.spriteName = itemData.object_res_name;
        }

        itemNameLabel.text = itemData.name;
        // The item description is a format string whose {0} receives the computed item value.
        itemDiscriptionLabel.text = string.Format(itemData.description, DataManager.Instance.GetItemCalculateValue(itemData.id));
    }

    void ReinforceItem() {
        ItemInfo itemInfo = DataManager.Instance.GetItemInfo(itemData.id);

        // Uses the same full-stack rule as Init; if the stack is not full the press does nothing.
        if ((itemInfo.item_level == 0 && itemInfo.item_amount == 25) || (itemInfo.item_level == 1 && itemInfo.item_amount == 50) ||
            (itemInfo.item_level == 2 && itemInfo.item_amount == 75)) {
            itemInfo.item_amount = 0;
            stackLabel.text = "0";
            // The star at the current level is lit before the increment. For example, level 1 with
            // 50 items lights star index 1, then becomes level 2 with 0 items.
            arrStarObject[itemInfo.item_level].SetActive(true);
            itemList.arrStarObject[itemInfo.item_level].SetActive(true);
            itemList.stackLabel.text = "0";
            itemInfo.item_level += 1;
            itemDiscriptionLabel.text = string.Format(itemData.description, DataManager.Instance.GetItemCalculateValue(itemData.id));
            itemList.itemUpgradeSprite.SetActive(false);
            // The stack is now 0, so the lock shows again until the next threshold.
            lockObject.SetActive(true);

            DataManager.Instance.SaveInfo();
            EventManager.Instance.onRefreshMark();

        }
    }
}
