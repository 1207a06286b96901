/*
 * Melee unit that deals critical-rolled SLASH damage to an active target object or to the tower
 * target. After base initialisation it shortens its attack delay by an item value.
 */
using UnityEngine;

public class PirateCaptain : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Applied after base.Init; raising the item value lowers the attackDelay factor.
        attackDelay = attackDelay * (1 - DataManager.Instance.GetItemCalculateValue(10) / 100);
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(47);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            if (t != null && t.gameObject.activeSelf == true)
            {
                // SLASH is the attack type here, unlike the HIT melee units.
                t.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.SLASH, 0);
            }
        }
        else if (isTowerAttack == true)
        {
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.SLASH, transform.position.y);
        }
    }
}
