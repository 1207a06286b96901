/*
 * Places the effect, raises the down animation event, sends onHpDecrease a skill value if a
 * handler exists, and returns itself to the pool at once.
 */
using UnityEngine;

public class EnemyDecrease : Skill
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
        EventManager.Instance.onDownAnim();
        if (EventManager.Instance.onHpDecrease != null)
            EventManager.Instance.onHpDecrease(DataManager.Instance.GetSkillCalculateValueByInt(15));
        ReturnSkill();
    }
}
