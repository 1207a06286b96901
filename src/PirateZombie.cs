/*
 * Thrower unit that launches a pooled projectile from its ThrowPosition child with flat
 * attackDamage and true as the last Init argument. It aims at the target object, the tower target,
 * or a fallback vector.
 */
using UnityEngine;

public class PirateZombie : TastyCastleUnit
{
    GameObject throwPosition;
    // Use this for initialization
    void Start()
    {
        // Cached in Start; if the ThrowPosition child is missing, this line throws.
        throwPosition = transform.Find("ThrowPosition").gameObject;
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        EventManager.Instance.onPlaySound(47);
        ProjectileAttack bone = ObjectPool.Instance.GetSpecialAttack("Projectile", 7, throwPosition.transform.position).GetComponent<ProjectileAttack>();
        // Starts at 1 and becomes -1 only at a y rotation of exactly 0, so 180 or any other angle
        // keeps 1.
        int direction = 1;
        if (transform.eulerAngles.y == 0)
        {
            direction = -1;
        }
        if (targetObject != null)
        {
            bone.Init(theme, targetObject.transform.position, attackDamage, attackRange, direction, targetObject.layer, true);
        }
        else if (isTowerAttack == true)
        {
            // The tower throw ignores facing and always passes -1 with layer 0.
            bone.Init(theme, targetOther.transform.position, attackDamage, attackRange, -1, 0, true);
        }
        else
        {
            bone.Init(theme, targetVector, attackDamage, attackRange, direction, 0, true);
        }
        
    }
}
