/*
 * Melee unit that deals critical-rolled STING damage to an active target object or to the tower
 * target. After base initialisation it shortens its attack delay by an item value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PirateLancer : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Runs after base.Init; the multiplier 1 minus the item value over 100 shrinks as the
        // value grows.
        attackDelay = attackDelay * (1 - DataManager.Instance.GetItemCalculateValue(9) / 100);
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(49);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            if (t != null && t.gameObject.activeSelf == true)
            {
                // STING is passed as the attack type, with 0 as the last argument in the object
                // branch.
                t.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.STING, 0);
            }
        }
        else if (isTowerAttack == true)
        {
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.STING, transform.position.y);
        }
    }
}
