/*
 * Melee unit that stings its target. Against an active target object it calls TakeInstantKill with
 * an item value first and then applies critical-rolled damage; against a tower it only deals
 * damage.
 */
using UnityEngine;

public class Assassin : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(49);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            // Skips a target whose GameObject is inactive, so a disabled target receives neither
            // the instant-kill call nor damage.
            if (t != null && t.gameObject.activeSelf == true)
            {
                t.GetComponent<TastyCastleUnit>().TakeInstantKill(DataManager.Instance.GetItemCalculateValue(12) / 100);
                t.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.STING, 0);
            }
        }
        else if (isTowerAttack == true)
        {
            // The tower branch passes this unit's y position where the object branch passes 0.
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.STING, transform.position.y);
        }
    }
}
