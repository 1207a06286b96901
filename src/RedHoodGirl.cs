/*
 * Melee unit that deals critical-rolled HIT damage to an active target object or to the tower
 * target. After base initialisation it raises its health by an item value.
 */
using UnityEngine;

public class RedHoodGirl : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Both hp and maxHp get the same factor after base.Init, so their ratio is kept; with hp
        // equal to maxHp, the unit still starts at full health.
        hp = hp * (1 + DataManager.Instance.GetItemCalculateValue(24) / 100);
        maxHp = maxHp * (1 + DataManager.Instance.GetItemCalculateValue(24) / 100);
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(48);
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
            // The tower branch passes this unit's y where the object branch passes 0.
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
