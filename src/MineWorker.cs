/*
 * Melee unit that damages its target or the opposing castle like the other melee units, and may
 * also grant goods on each swing through a random roll.
 */
using System;
using UnityEngine;

public class MineWorker : TastyCastleUnit
{
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        // With item 5 at 0 the threshold is 80, so about 20% of rolls trigger
        // onProbabilityGetGoods; at 25 it drops to 60, about 40%.
        float roll = UnityEngine.Random.Range(0.001f, 100.001f);

        if (roll > 80f * (1 - DataManager.Instance.GetItemCalculateValue(5) / 100f))
        {
            EventManager.Instance.onProbabilityGetGoods();
        }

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
