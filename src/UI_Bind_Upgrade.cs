/*
 * Refreshes the four equipped skill slot sprites on the upgrade popup whenever EventManager raises
 * onSkillRefresh, then saves. Init must run first so that ui is set. Init replaces any handler
 * already assigned instead of adding to it.
 */
using UnityEngine;

public class UI_Bind_Upgrade : MonoBehaviour
{
    public UI_Popup_Upgrade ui;

    public void Init(UI_Popup_Upgrade ui)
    {
        this.ui = ui;

        EventManager.Instance.onSkillRefresh = new RefreshSkillTab(RefreshSkillTab);
    }

    private void RefreshSkillTab()
    {
        UserInfo userInfo = DataManager.Instance.userInfo;
        //장착정보 새로고침
        var upgradeData = DataManager.Instance.GetDataList<UpgradeData>().FindAll(x => x.tab_group == 2);
        var skillData = DataManager.Instance.GetDataList<SkillData>();

        // A value of -1 marks an empty slot, which shows the cross icon.
        if (userInfo.equip_skill_1 != -1)
        {
            ui.skill1Sprite.spriteName = skillData.Find(x => x.id == upgradeData.Find(y => y.tab_group_id == userInfo.equip_skill_1).id).res_name;
        }
        else
        {
            ui.skill1Sprite.spriteName = "UI_Icon_BtnPsCross";
        }

        if (userInfo.equip_skill_2 != -1)
        {
            ui.skill2Sprite.spriteName = skillData.Find(x => x.id == upgradeData.Find(y => y.tab_group_id == userInfo.equip_skill_2).id).res_name;
        }
        else
        {
            ui.skill2Sprite.spriteName = "UI_Icon_BtnPsCross";
        }

        if (userInfo.equip_skill_3 != -1)
        {
            ui.skill3Sprite.spriteName = skillData.Find(x => x.id == upgradeData.Find(y => y.tab_group_id == userInfo.equip_skill_3).id).res_name;
        }
        else
        {
            ui.skill3Sprite.spriteName = "UI_Icon_BtnPsCross";
        }

        if (userInfo.equip_skill_4 != -1)
        {
            ui.skill4Sprite.spriteName = skillData.Find(x => x.id == upgradeData.Find(y => y.tab_group_id == userInfo.equip_skill_4).id).res_name;
        }
        else
        {
            ui.skill4Sprite.spriteName = "UI_Icon_BtnPsCross";
        }

        DataManager.Instance.SaveInfo();
    }
}
