/*
 * Melee unit that deals critical-rolled HIT damage to an active target object or to the tower
 * target. After base initialisation it shortens its attack delay by an item value.
 */
using UnityEngine;

public class Hunter : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Scales the attackDelay that base.Init just set; a higher item value means a shorter
        // delay.
        attackDelay = attackDelay * (1 - DataManager.Instance.GetItemCalculateValue(25) / 100);
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(45);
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
            // Passes this unit's y position where the object branch passes 0.
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
