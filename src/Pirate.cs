/*
 * Melee unit that deals critical-rolled HIT damage to an active target object or to the tower
 * target. After base initialisation it shortens its attack delay by an item value.
 */
using UnityEngine;

public class Pirate : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Runs after base.Init so that it reduces the delay just loaded; the factor is 1 minus the
        // item value over 100.
        attackDelay = attackDelay * (1 - DataManager.Instance.GetItemCalculateValue(8) / 100);
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(46);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            if (t != null && t.gameObject.activeSelf == true)
            {            
                t.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, 0);
            }
        }
        else if (isTowerAttack == true)
        {
            // The tower branch passes this unit's y; the object branch passes 0.
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
