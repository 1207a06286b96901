/*
 * Fills a skill info popup: the level comes from the upgrade info at the skill id, the description
 * is formatted with the calculated skill value, and the coin cost is shown. Opening plays one
 * sound; the close button plays another and closes the popup.
 */
using UnityEngine;

public class UI_Bind_SkillInfo : UI_Base
{
    public UISprite icon_Sprite;
    public UILabel level_Label, description_Label, skillName_Label, cost_Label;
    public UIButton close_Btn;

    public void Init(SkillData data)
    {
        EventManager.Instance.onPlaySound(4);

        UpgradeInfo upgradeInfo = DataManager.Instance.upgradeInfoList[data.id];
        icon_Sprite.spriteName = data.res_name;
        level_Label.text = string.Format("Lv.{0}", upgradeInfo.upgrade_level);
        skillName_Label.text = data.name;
        description_Label.text = string.Format(data.description, DataManager.Instance.GetSkillCalculateValueByFloat(data.id));
        cost_Label.text = data.cost_coin.ToString();
        close_Btn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(5);
            Close();
        }));
    }
}
