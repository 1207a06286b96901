/*
 * Melee unit whose Attack plays sound 45 and deals attackDamage as SLASH to the current target
 * object. With no target and isTowerAttack set, it hits targetOther at the unit's own y instead.
 */
using UnityEngine;

public class DarkAxeSoldier : TastyCastleUnit
{
    void Start()
    {

    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 공격 함수 ( 애니메이션 )
    /// </summary>
    public void Attack()
    {
        EventManager.Instance.onPlaySound(45);
        if (targetObject != null)
        {
            TastyCastleObject tastyCastle = targetObject.GetComponent<TastyCastleObject>();
            // An inactive target, or one without TastyCastleObject, takes nothing, and the tower
            // branch is not tried.
            if (tastyCastle != null && tastyCastle.gameObject.activeSelf)
            {
                tastyCastle.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.SLASH);
            }
        }
        else if (isTowerAttack)
        {
            targetOther.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.SLASH, transform.position.y);
        }
    }
}
