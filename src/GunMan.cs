/*
 * Gun unit that fires a pooled bullet from its GunShotPosition child with critical-rolled damage.
 * The aim point is the target object, then the tower target, then a fallback vector. After base
 * initialisation it shortens its attack delay by an item value.
 */
using UnityEngine;

public class GunMan : TastyCastleUnit
{
    GameObject gunShotPosition;
    // Use this for initialization
    void Start()
    {
        // Cached once in Start. If the child is missing, Find returns null and this line throws.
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
        // Runs after base.Init; a larger item value gives a smaller attackDelay factor.
        attackDelay = attackDelay * (1 - DataManager.Instance.GetItemCalculateValue(29) / 100);
    }

    public void Attack()
    {
        ProjectileAttack bullet = ObjectPool.Instance.GetSpecialAttack("Projectile", 2, gunShotPosition.transform.position).GetComponent<ProjectileAttack>();
        EventManager.Instance.onPlaySound(54);
        if (targetObject != null)
        {
            // Direction is always 1 regardless of facing, and the last argument is false in every
            // branch.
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
