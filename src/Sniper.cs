/*
 * Gun unit that fires a pooled bullet from its GunShotPosition child with critical-rolled damage.
 * The aim point is the target object, the tower target, or a fallback vector. After base
 * initialisation it widens its attack range by an item value.
 */
using UnityEngine;

public class Sniper : TastyCastleUnit
{
    GameObject gunShotPosition;
    // Use this for initialization
    void Start()
    {
        // Set once in Start. A missing child makes Find return null and this line throw.
        gunShotPosition = transform.Find("GunShotPosition").gameObject;
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Scales the range that base.Init set, so it must stay after that call.
        attackRange = attackRange * (1 + DataManager.Instance.GetItemCalculateValue(11) / 100);
    }

    public void Attack()
    {
        ProjectileAttack bullet = ObjectPool.Instance.GetSpecialAttack("Projectile", 2, gunShotPosition.transform.position).GetComponent<ProjectileAttack>();
        EventManager.Instance.onPlaySound(54);
        if (targetObject != null)
        {
            // Direction is 1 in every branch whatever the facing, and the last argument is always
            // false.
            bullet.Init(theme, targetObject.transform.position, CalculateCriticalDamage(), attackRange, 1, targetObject.layer, false);
        }
        else if (isTowerAttack == true)
        {
            bullet.Init(theme, targetOther.transform.position, CalculateCriticalDamage(), attackRange, 1, 0, false);
        }
        else
        {
            bullet.Init(theme, targetVector, CalculateCriticalDamage(), attackRange, 1, 0, false);
        }
    }
}
