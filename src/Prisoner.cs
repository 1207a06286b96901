/*
 * Melee unit whose attack delay shrinks with item 2's value. Each attack animation event damages
 * the active target unit or, in a tower attack, the opposing castle at this unit's height.
 */
using UnityEngine;

public class Prisoner : TastyCastleUnit
{
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);

        // Example: a value of 10 turns an attackDelay of 1.5 into 1.35.
        attackDelay *= (1 - DataManager.Instance.GetItemCalculateValue(2) / 100f);
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(45);

        if (targetObject != null)
        {
            TastyCastleObject obj = targetObject.GetComponent<TastyCastleObject>();
            if (obj != null)
            {
                if (obj.gameObject.activeSelf)
                {
                    obj.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT);
                }
            }
        }
        else
        {
            if (isTowerAttack)
            {
                targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, transform.position.y);
            }
        }
    }
}
