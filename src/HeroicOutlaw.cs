/*
 * Melee unit that hits an active target object with critical-rolled damage after calling
 * TakeInstantKill with an item value. Against a tower target it only deals damage.
 */
using UnityEngine;

public class HeroicOutlaw : TastyCastleUnit
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(50);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            if (t != null && t.gameObject.activeSelf == true)
            {
                // Runs before TakeDamage, so the instant-kill call sees the target before this
                // hit's damage lands.
                t.GetComponent<TastyCastleUnit>().TakeInstantKill(DataManager.Instance.GetItemCalculateValue(28) / 100);
                t.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, 0);
            }
        }
        else if (isTowerAttack == true)
        {
            // The tower branch skips the instant-kill call and passes this unit's y.
            targetOther.TakeDamage(theme, CalculateCriticalDamage(), TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
