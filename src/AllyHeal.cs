/*
 * Moves the heal effect to a position, plays its animation, and raises onHpHeal with a skill value
 * only when some handler is subscribed.
 */
using UnityEngine;

public class AllyHeal : Skill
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
        anim.Play("skill_heal");
        if (EventManager.Instance.onHpHeal != null)
            EventManager.Instance.onHpHeal(DataManager.Instance.GetSkillCalculateValueByInt(8));
    }
}
