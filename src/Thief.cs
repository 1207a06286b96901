/*
 * Ranged unit that throws a pooled Dagger from its ThrowPosition child, passing a direction that
 * follows its facing. The throw goes at its target unit, or the opposing castle during a tower
 * attack, or otherwise targetVector.
 */
using UnityEngine;

public class Thief : TastyCastleUnit
{
    private GameObject throwPosition;

    private void Start()
    {
        throwPosition = transform.Find("ThrowPosition").gameObject;
    }

    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        ProjectileAttack attack = ObjectPool.Instance.GetSpecialAttack("Projectile", (int)eProjectiles.Dagger, throwPosition.transform.position).GetComponent<ProjectileAttack>();
        EventManager.Instance.onPlaySound(49);

        // Facing -x (y rotation 0) gives -1 and facing +x gives 1; tower shots pass 1 regardless
        // of facing.
        int dir = 1;
        if (transform.eulerAngles.y == 0)
        {
            dir = -1;
        }

        if (targetObject != null)
        {
            attack.Init(theme, targetObject.transform.position, CalculateCriticalDamage(), attackRange, dir, targetObject.layer);
        }
        else
        {
            if (isTowerAttack)
            {
                attack.Init(theme, targetOther.transform.position, CalculateCriticalDamage(), attackRange, 1, 0);
            }
            else
            {
                attack.Init(theme, targetVector, CalculateCriticalDamage(), attackRange, dir, 0);
            }
        }
    }
}
