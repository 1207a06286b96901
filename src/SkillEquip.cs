/*
 * Equips skill id into one of four slots, chosen by the UI object under the pointer. Update
 * raycasts from the UI camera each frame and stores the name of the hit transform in tabName.
 * SkillChange, installed by Init, reads that name. For a slot name it puts id there, and if id
 * already sat in another slot it moves the slot's old skill into that place; then it plays a sound
 * and requests a refresh.
 */
using UnityEngine;

/*스킬 장착, 해제 모듈*/
public class SkillEquip : MonoBehaviour
{
    public int id;
    public string tabName;

    public void Init(int id)
    {
        this.id = id;
        // This is plain assignment, not +=, so the most recently initialised SkillEquip is the
        // only handler.
        EventManager.Instance.onSkillChange = this.SkillChange;
    }

    private void Update()
    {
        // The ray is cast along the camera ray with no length or layer limit, so any 2D collider
        // under the pointer sets tabName.
        Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);

        if (hit2D)
        {
            tabName = hit2D.transform.name;
        }
        else
        {
            // An empty name makes SkillChange do nothing.
            tabName = string.Empty;
        }
    }

    public void SkillChange()
    {
        // A name that matches no slot still plays the sound and refreshes, but it changes no slot.
        if(tabName != string.Empty)
        {
            UserInfo userinfo = DataManager.Instance.userInfo;
            int tempID = -1;

            switch (tabName)
            {
                // Example: slots 1–4 hold 5, 7, 9, 2 and id is 9; dropping on cell 01 gives 9, 7,
                // 5, 2. If id was in no slot, slot 1's old skill is simply replaced.
                case "Skill_Cell_01":
                    tempID = userinfo.equip_skill_1;
                    userinfo.equip_skill_1 = id;
                    // Only the first matching slot is swapped, so id ends up in exactly one slot
                    // only if it was in at most one before.
                    if (userinfo.equip_skill_2 == id)
                        userinfo.equip_skill_2 = tempID;
                    else if (userinfo.equip_skill_3 == id)
                        userinfo.equip_skill_3 = tempID;
                    else if (userinfo.equip_skill_4 == id)
                        userinfo.equip_skill_4 = tempID;
                    break;

                case "Skill_Cell_02":
                    tempID = userinfo.equip_skill_2;
                    userinfo.equip_skill_2 = id;
                    if (userinfo.equip_skill_1 == id)
                        userinfo.equip_skill_1 = tempID;
                    else if (userinfo.equip_skill_3 == id)
                        userinfo.equip_skill_3 = tempID;
                    else if (userinfo.equip_skill_4 == id)
                        userinfo.equip_skill_4 = tempID;
                    break;

                case "Skill_Cell_03":
                    tempID = userinfo.equip_skill_3;
                    userinfo.equip_skill_3 = id;
                    if (userinfo.equip_skill_1 == id)
                        userinfo.equip_skill_1 = tempID;
                    else if (userinfo.equip_skill_2 == id)
                        userinfo.equip_skill_2 = tempID;
                    else if (userinfo.equip_skill_4 == id)
                        userinfo.equip_skill_4 = tempID;
                    break;

                case "Skill_Cell_04":
                    tempID = userinfo.equip_skill_4;
                    userinfo.equip_skill_4 = id;
                    if (userinfo.equip_skill_1 == id)
                        userinfo.equip_skill_1 = tempID;
                    else if (userinfo.equip_skill_2 == id)
                        userinfo.equip_skill_2 = tempID;
                    else if (userinfo.equip_skill_3 == id)
                        userinfo.equip_skill_3 = tempID;
                    break;
            }
            // The sound and refresh follow any non-empty name, after the user info has been
            // changed in place.
            EventManager.Instance.onPlaySound(3);
            EventManager.Instance.onSkillRefresh();

        }

        

    }
}
