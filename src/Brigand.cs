/*
 * Melee unit whose Attack plays sound 45 and deals attackDamage to the current target object, or
 * to targetOther when there is no target and isTowerAttack is set.
 */
using UnityEngine;

public class Brigand : TastyCastleUnit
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
            if (tastyCastle != null && tastyCastle.gameObject.activeSelf)
            {
                // A target object takes SLASH damage, while the tower branch below passes HIT
                // along with the unit's own y.
                tastyCastle.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.SLASH);
            }
        }
        else if (isTowerAttack)
        {
            targetOther.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
