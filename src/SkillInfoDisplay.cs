/*
 * Detects a long press on a skill row. Pressing stores the row's SkillData and the pointer height.
 * If a type 1 skill is then held about one second without much vertical movement, Update opens a
 * skill info popup.
 */
using UnityEngine;

public class SkillInfoDisplay : UIButtonMessage
{
    public bool m_press;
    public float posY;
    public float elapsedTime;
    public SkillData data;

    private void OnPress(bool isPressed)
    {
        if (base.enabled)
        {
            if (isPressed && this.trigger == UIButtonMessage.Trigger.OnPress)
            {
                elapsedTime = 0;
                m_press = true;
                data = GetComponent<UI_Bind_UpgradeList>().GetData();
                posY = UICamera.mainCamera.ScreenToViewportPoint(Input.mousePosition).y;
            }

            else if (!isPressed)
            {
                m_press = false;
            }
        }
    }

    private void Update()
    {
        if (m_press && data.skill_type == 1)
        {
            float currentY = UICamera.mainCamera.ScreenToViewportPoint(Input.mousePosition).y;
            // A move of more than 5% of the viewport height, as when dragging a list, ends the
            // press.
            if (Mathf.Abs(currentY - posY) > 0.05f)
            {
                m_press = false;
            }

            elapsedTime += Time.deltaTime;
            if (elapsedTime >= 1f)
            {
                UI_Base popup = Instantiate(ResourceManager.Instance.GetUIResource("Skill/UI_Popup_SkillInfo"));
                popup.SetUIParent(transform.parent.parent.parent.parent);
                popup.GetComponent<UI_Bind_SkillInfo>().Init(data);

                // Cleared so that one hold opens one popup.
                m_press = false;
            }
        }
    }
}
