/*
 * Melee unit whose Attack plays sound 45 and deals attackDamage as a HIT. The hit goes to the
 * current target object, or to targetOther when there is no target and isTowerAttack is set.
 */
using UnityEngine;

public class BandageMan : TastyCastleUnit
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
            // A target that is inactive or has no TastyCastleObject takes nothing, and the tower
            // branch is not tried in its place.
            if (tastyCastle != null && tastyCastle.gameObject.activeSelf)
            {
                tastyCastle.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT);
            }
        }
        else if (isTowerAttack)
        {
            targetOther.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
