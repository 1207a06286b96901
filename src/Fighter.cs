/*
 * Melee unit that deals critical-rolled HIT damage to an active target object or to the tower
 * target. After base initialisation it shortens its attack delay by an item value.
 */
using UnityEngine;

public class Fighter : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Applied after base.Init; the factor 1 minus the item value over 100 shrinks attackDelay
        // as the value grows.
        attackDelay = attackDelay * (1 - DataManager.Instance.GetItemCalculateValue(26) / 100);
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(46);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            if (t != null && t.gameObject.activeSelf == true)
            {
                // Uses CalculateCriticalDamage, so each hit may differ from attackDamage.
                t.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, 0);
            }
        }
        else if (isTowerAttack == true)
        {
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
