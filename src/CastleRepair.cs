/*
 * Places the repair effect, raises the repair animation event and then the repair event with a
 * skill value, and hands itself back to the pool in the same call.
 */
using UnityEngine;

public class CastleRepair : Skill
{
    private Animation anim;

    protected override void Awake()
    {
        base.Awake();
        anim = GetComponent<Animation>();
    }

    public void Init(Vector3 position)
    {
        transform.position = position;
        EventManager.Instance.onRepairAnim();
        EventManager.Instance.onRepairCastle(DataManager.Instance.GetSkillCalculateValueByInt(9));
        ReturnSkill();
    }
}
