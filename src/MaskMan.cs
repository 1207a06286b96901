/*
 * Melee unit that deals flat HIT damage to an active target object, or to the tower target when
 * isTowerAttack is set. Otherwise Attack only plays a sound.
 */
using UnityEngine;

public class MaskMan : TastyCastleUnit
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
                // attackDamage is used as is, with no critical roll.
                t.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, 0);
            }
        }
        else if (isTowerAttack == true)
        {
            targetOther.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
