/*
 * Gun unit that fires a pooled bullet from its GunShotPosition child. It uses flat attackDamage
 * and passes true as the last Init argument, and it has no initialisation override.
 */
using UnityEngine;

public class Gunner : TastyCastleUnit
{
    GameObject gunShotPosition;
    // Use this for initialization
    void Start()
    {
        gunShotPosition = transform.Find("GunShotPosition").gameObject;
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        // Uses the same pool key and index as the other gun units, so all of them draw bullets
        // from the same pool slot.
        ProjectileAttack bullet = ObjectPool.Instance.GetSpecialAttack("Projectile", 2, gunShotPosition.transform.position).GetComponent<ProjectileAttack>();
        EventManager.Instance.onPlaySound(54);
        if (targetObject != null)
        {
            // No critical roll here, and direction is fixed at 1 whichever way the unit faces.
            bullet.Init(theme, targetObject.transform.position, attackDamage, attackRange, 1, targetObject.layer, true);
        }
        else if (isTowerAttack == true)
        {
            bullet.Init(theme, targetOther.transform.position, attackDamage, attackRange, 1, 0, true);
        }
        else
        {
            bullet.Init(theme, targetVector, attackDamage, attackRange, 1, 0, true);
        }
    }
}
