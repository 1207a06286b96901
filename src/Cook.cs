/*
 * Melee unit that attacks faster as item 1's value rises. On each attack animation event it
 * damages its active target unit or, during a tower attack, the opposing castle at its own height.
 */
using UnityEngine;

public class Cook : TastyCastleUnit
{
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);

        // A value of 20 gives attackDelay × 0.8, so AttackImpl waits 20% less between swings.
        attackDelay *= (1 - DataManager.Instance.GetItemCalculateValue(1) / 100f);
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(48);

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
