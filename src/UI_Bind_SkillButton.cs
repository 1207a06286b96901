/*
 * Skill button. Init maps the button id through UpgradeData tab group 2 to a SkillData entry, then
 * shows its icon and coin cost, or a cross placeholder when the id is -1. It also marks some ids
 * as immediate and dims the button when starting coin (skill 18) is below the cost.
 * RefreshSkillIcon, subscribed to onSkillCost, updates the dim state as coins change.
 */
using UnityEngine;
using Firebase.Analytics;
using System.Collections.Generic;

public class UI_Bind_SkillButton : MonoBehaviour {

    public int id;
    public int cost;
    public UISprite skillIcon;
    public UILabel costLabel;
    public bool isImmediately;

    public GameObject dimObject;

    void Awake() {
        EventManager.Instance.onSkillCost += RefreshSkillIcon;
    }

    //id == -1이면 skip
    public void Init(int id) {
        dimObject.SetActive(false);
        this.id = id;
        List<UpgradeData> upgradeData = DataManager.Instance.GetDataList<UpgradeData>().FindAll(x => x.tab_group == 2);
        // For id -1 the lookup is skipped and cost keeps its current value (0 on a fresh button).
        if (id != -1) {
            // Lookup chain: button id → UpgradeData.tab_group_id → that entry's id → SkillData.id.
            SkillData skillData = DataManager.Instance.GetDataList<SkillData>().Find(x => x.id == upgradeData.Find(y => y.tab_group_id == id).id);

            skillIcon.spriteName = skillData.res_name;
            cost = skillData.cost_coin;
            costLabel.text = cost.ToString();
        }
        else {
            skillIcon.spriteName = "UI_Icon_BtnPsCross";
            costLabel.text = "-";
        }

        // Ids 1, 2, 3, 4, 8 and 10 are immediate; every other id, including -1, is not.
        switch (id) {
            case 1:
            case 2:
            case 3:
            case 4:
            case 8:
            case 10:
                isImmediately = true;
                break;
            default:
                isImmediately = false;
                break;
        }

        if (DataManager.Instance.GetSkillCalculateValueByFloat(18) < cost) {
            dimObject.SetActive(true);
        }
    }

    public void RefreshSkillIcon(float coin) {
        if (coin >= cost) {
            // Skill 10 also needs onIsCoolTime to return true before it is undimmed.
            if (id != 10) {
                dimObject.SetActive(false);
            }
            else if (EventManager.Instance.onIsCoolTime()) {
                dimObject.SetActive(false);
            }
            else {
                dimObject.SetActive(true);
            }

        }
        else {
            dimObject.SetActive(true);
        }
    }
}
