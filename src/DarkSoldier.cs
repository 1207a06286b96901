/*
 * Melee unit that applies uncritical HIT damage to an active target object, or to the tower target
 * when isTowerAttack is set. With neither target, Attack only plays its sound.
 */
using UnityEngine;

public class DarkSoldier : TastyCastleUnit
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
        EventManager.Instance.onPlaySound(55);
        if (targetObject != null)
        {
            TastyCastleObject t = targetObject.GetComponent<TastyCastleObject>();
            if (t != null && t.gameObject.activeSelf == true)
            {
                // Damage is the raw attackDamage, and the last argument is 0, unlike the tower
                // branch, which passes transform.position.y.
                t.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, 0);
            }
        }
        else if (isTowerAttack == true)
        {
            targetOther.TakeDamage(theme, attackDamage, TastyCastleObject.eAttackType.HIT, transform.position.y);
        }
    }
}
