/*
 * Melee unit that shortens attackDelay by the item 21 percentage on Init. Its Attack deals STING
 * damage from CalculateCriticalDamage with sound 49, to the target object or to targetOther.
 */
using UnityEngine;

public class SpearMan : TastyCastleUnit
{
    public SpearMan()
    {

    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 초기화 함수 ( 공격 속도에 대해서 스킬 수식 적용 )
    /// </summary>
    /// <param name="id">고유 식별자</param>
    public override void Init(int id)
    {
        base.Init(id);
        // This runs after base.Init; item value 10 turns a 1.0 delay into 0.9, and a value of 100
        // makes it zero.
        attackDelay *= 1f - (DataManager.Instance.GetItemCalculateValue(21) / 100f);
    }

    /// <summary>
    /// 공격 함수 ( 애니메이션 )
    /// </summary>
    public void Attack()
    {
        EventManager.Instance.onPlaySound(49);
        if (targetObject != null)
        {
            TastyCastleObject tastyCastle = targetObject.GetComponent<TastyCastleObject>();
            if (tastyCastle != null && tastyCastle.gameObject.activeSelf)
            {
                tastyCastle.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.STING);
            }
        }
        else if (isTowerAttack)
        {
            // The tower branch passes the unit's own y as the hit height.
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.STING, transform.position.y);
        }
    }
}
