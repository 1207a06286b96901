/*
 * Melee unit that deals flat, non-critical HIT damage to its target object when that object is
 * active, or to the tower target when isTowerAttack is set. With neither target, Attack only plays
 * its sound.
 */
using UnityEngine;

public class DarkHammerSoldier : TastyCastleUnit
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
        EventManager.Instance.onPlaySound(48);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            if (t != null && t.gameObject.activeSelf == true)
            {
                // Uses attackDamage directly, with no critical roll, and passes 0 where the tower
                // branch passes this unit's y.
                t.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, 0);
            }
        }
        else if(isTowerAttack == true)
        {
            targetOther.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
