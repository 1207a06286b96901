/*
 * Thrower unit that launches a pooled projectile from its ThrowPosition child with flat
 * attackDamage and true as the last Init argument. It aims at the target object, the tower target,
 * or a fallback vector.
 */
using UnityEngine;

public class SkeletonGhost : TastyCastleUnit
{
    GameObject throwPosition;
    // Use this for initialization
    void Start()
    {
        // Read by Attack, so Start must have found the ThrowPosition child first.
        throwPosition = transform.Find("ThrowPosition").gameObject;
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        // Defaults to 1, and a y rotation of exactly 180 flips it to -1, which is the reverse of
        // the check in the Archer unit.
        int direction = 1;
        if (transform.eulerAngles.y == 180)
        {
            direction = -1;
        }

        ProjectileAttack bone = ObjectPool.Instance.GetSpecialAttack("Projectile", 8, throwPosition.transform.position).GetComponent<ProjectileAttack>();
        EventManager.Instance.onPlaySound(48);
        if (targetObject != null)
        {
            bone.Init(theme, targetObject.transform.position, attackDamage, attackRange, direction, targetObject.layer, true);
        }
        else if (isTowerAttack == true)
        {
            // The tower throw fixes direction at 1 and layer at 0.
            bone.Init(theme, targetOther.transform.position, attackDamage, attackRange, 1, 0, true);
        }
        else
        {
            bone.Init(theme, targetVector, attackDamage, attackRange, direction, 0, true);
        }

    }
}
