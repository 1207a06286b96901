/*
 * Melee unit that deals flat HIT damage to an active target object, or to the tower target when
 * isTowerAttack is set. Otherwise Attack only plays its sound.
 */
using UnityEngine;

public class Fairy : TastyCastleUnit
{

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
        EventManager.Instance.onPlaySound(46);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            if (t != null && t.gameObject.activeSelf == true)
            {
                // No critical roll; the fourth argument is 0 here but the unit's y in the tower
                // branch.
                t.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, 0);
            }
        }
        else if (isTowerAttack == true)
        {
           targetOther.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
