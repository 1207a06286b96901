using UnityEngine;

public class Blacksmith : TastyCastleUnit
{
    public override void Init(int id)
    {
        base.Init(id);

        // Each spawn repairs the castle by 2.5 raised by item 4's percent. At 20 that is 3.0.
        EventManager.Instance.onRepairCastle(2.5f * (1 + DataManager.Instance.GetItemCalculateValue(4) / 100f));
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// Called from the attack clip's animation event. It hits the targetObject if one is set, otherwise
    /// the castle only during a tower attack.
    /// </summary>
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
                // The y position is passed so the castle can place its hit effect at this unit's
                // height.
                targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, transform.position.y);
            }
        }
    }
}
