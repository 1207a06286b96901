/*
 * Melee unit that shortens attackDelay by the item 16 percentage on Init and, on Attack, deals
 * SLASH damage from CalculateCriticalDamage with sound 47.
 */
using UnityEngine;

public class Soldier : TastyCastleUnit
{
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 초기화 함수 ( 공격 속도에 대해 스킬 수식 적용 ) 
    /// </summary>
    /// <param name="id">테마 종류</param>
    public override void Init(int id)
    {
        base.Init(id);
        // This is applied after base.Init sets the delay; item value 25 turns a 2.0 delay into
        // 1.5.
        attackDelay *= 1f - (DataManager.Instance.GetItemCalculateValue(16) / 100f);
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
            // An inactive target, or one without TastyCastleObject, takes nothing, and the tower
            // branch is not tried.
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
