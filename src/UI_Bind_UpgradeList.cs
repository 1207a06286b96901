/*
 * Binds one upgrade row. Init caches the upgrade row, its skill, the price formula rows that share
 * its price table and the saved upgrade info, then wires the upgrade button. A purchase spends
 * crystals, raises the level, grows the cost through PriceCalculator and redraws through
 * ListRefresh, which first runs the caller's onAction. Rows in tab group 2 also report presses of
 * their equip button with the tab group id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_Bind_UpgradeList : MonoBehaviour
{
    public UI_UpgradeList upgradeList;
    private UpgradeData data;
    private List<UpgradeFormulaData> formuladataList;
    private UpgradeInfo info;
    private SkillData skillData;
    private float time = 0;
    private Action onAction;
    private Action<int> onSkillAction;

    public void Init(UpgradeData data, Action onAction, Action<int> onSkillAction)
    {
        this.onAction = onAction;
        this.onSkillAction = onSkillAction;
        upgradeList = GetComponent<UI_UpgradeList>();
        this.data = data;
        skillData = DataManager.Instance.GetDataList<SkillData>().Find(x => x.id == data.id);
        formuladataList = DataManager.Instance.GetDataList<UpgradeFormulaData>().FindAll(x => x.upgrade_price_table == data.upgrade_price_table);
        info = DataManager.Instance.upgradeInfoList[data.id];
        upgradeList.valueLabel.text = string.Format(data.value_string_format, data.increment_value);

        ListRefresh();

        upgradeList.upgradeBtn.onClick.Add(new EventDelegate(() =>
        {
            // Buying needs enough crystals and a level below max. The current cost is spent before
            // the level rises, and PriceCalculator then sets the next cost.
            if (info.upgrade_cost <= DataManager.Instance.userInfo.crystal_amount &&
            info.upgrade_level != data.max_level)
            {
                EventManager.Instance.onPlaySound(2);

                // Turning lvObject off and then on again makes Unity run its disable and enable
                // callbacks once more.
                upgradeList.lvObject.SetActive(false);
                upgradeList.lvObject.SetActive(true);
                DataManager.Instance.userInfo.crystal_amount -= info.upgrade_cost;

                info.upgrade_level++;
                PriceCalculator();
                ListRefresh();

                DataManager.Instance.SaveInfo();
            }
        }));

        var iconList = DataManager.Instance.GetDataList<SkillData>();

        upgradeList.iconSprite.spriteName = iconList.Find(x => x.id == data.id).res_name;

        if(data.tab_group == 2)
        {
            upgradeList.skillEquipBtn.gameObject.AddComponent<UIEventListener>().onPress = OnSkillIconPress;
        }
    }

    public void ListRefresh()
    {
        onAction();

        if (info.upgrade_level == data.max_level)
        {
            upgradeList.levelLabel.text = "Lv.Max";
            upgradeList.priceLabel.text = "-";
        }
        else
        {
            upgradeList.levelLabel.text = string.Format("Lv.{0}", info.upgrade_level);
            upgradeList.priceLabel.text = info.upgrade_cost.ToString();
        }

        // The shown value is ability plus increment times level; for example, ability 10 with
        // increment 2 at level 3 gives 16.
        upgradeList.contentsLabel.text = string.Format(data.contents_name, skillData.ability + (data.increment_value * info.upgrade_level));
    }

    public int PriceCalculator()
    {
        // The formula rows are expected in ascending level order. With row levels 1, 10 and 20,
        // level 15 matches the 10–20 range and adds that row's increase. Level 25 matches no range
        // and falls to the last row. Level 1 uses the first row directly.
        if (info.upgrade_level != 1)
        {
            for (int i = 0; i < formuladataList.Count; i++)
            {
                if (i != formuladataList.Count - 1)
                {
                    if (info.upgrade_level >= formuladataList[i].level && info.upgrade_level < formuladataList[i + 1].level)
                    {
                        info.upgrade_cost += formuladataList[i].increase_amount;
                        break;
                    }
                }
                else
                {
                    info.upgrade_cost += formuladataList[i].increase_amount;
                }
            }
        }
        else
        {
            info.upgrade_cost += formuladataList[0].increase_amount;
        }

        return info.upgrade_cost;
    }

    public SkillData GetData()
    {
        return skillData;
    }

    private void OnSkillIconPress(GameObject go, bool press)
    {
        // Reacts only on press down, not on release.
        if (press)
        {
            onSkillAction(data.tab_group_id);
        }
    }
}
