/*
 * Melee unit that raises its health by an item percentage on Init and deals SLASH damage from
 * CalculateCriticalDamage on Attack.
 */
using UnityEngine;

public class Knight : TastyCastleUnit
{
    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 초기화 함수 ( 체력에 대해서 수식 적용 )
    /// </summary>
    /// <param name="id">고유 인덱스</param>
    public override void Init(int id)
    {
        base.Init(id);
        // This must follow base.Init, which sets the values being scaled. Scaling hp and maxHp by
        // the same factor keeps their ratio; item value 15 turns 200 into 230 for both.
        hp *= 1f + (DataManager.Instance.GetItemCalculateValue(17) / 100f);
        maxHp *= 1f + (DataManager.Instance.GetItemCalculateValue(17) / 100f);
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
                // With no target object and isTowerAttack false, Attack only plays the sound.
                tastyCastle.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.SLASH);
            }
        }
        else if (isTowerAttack)
        {
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.SLASH, transform.position.y);
        }
    }
}
