/*
 * Places the effect, sends onReinforce a skill value and an item value when subscribed, raises the
 * reinforce animation event, and returns itself to the pool immediately.
 */
using UnityEngine;

public class Reinforce : Skill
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
        if (EventManager.Instance.onReinforce != null)
            EventManager.Instance.onReinforce(DataManager.Instance.GetSkillCalculateValueByInt(10), DataManager.Instance.GetItemCalculateValue(35));
        EventManager.Instance.onReinforceAnim();
        ReturnSkill();
    }
}
