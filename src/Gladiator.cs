/*
 * Melee unit whose Init shortens attackDelay by an item percentage and whose Attack deals SLASH
 * damage from CalculateCriticalDamage, with sound 47.
 */
using UnityEngine;

public class Gladiator : TastyCastleUnit
{
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 초기화 함수 ( 공격 속도에 대해 수식을 적용 )
    /// </summary>
    /// <param name="id">고유 인덱스</param>
    public override void Init(int id)
    {
        base.Init(id);
        // This runs after base.Init so it scales the freshly set delay. Item value 20 turns a
        // delay of 1.5 into 1.5 × 0.8 = 1.2; a value of 100 or more drops it to zero or below.
        attackDelay *= 1f - (DataManager.Instance.GetItemCalculateValue(18) / 100f);
    }

    /// <summary>
    /// 공격 함수 ( 애니메이션 )
    /// </summary>
    public void Attack()
    {
        EventManager.Instance.onPlaySound(47);
        if (targetObject != null)
        {
            TastyCastleObject tastyCastle = targetObject.GetComponent<TastyCastleObject>();
            if (tastyCastle != null && tastyCastle.gameObject.activeSelf)
            {
                tastyCastle.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.SLASH);
            }
        }
        else if (isTowerAttack)
        {
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.SLASH, transform.position.y);
        }
    }
}
