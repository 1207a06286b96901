/*
 * Ranged unit that fires a pooled Light projectile from its LightPosition child, with a range
 * raised by item 7. The shot goes toward its target unit, or the opposing castle during a tower
 * attack, or otherwise targetVector.
 */
using UnityEngine;

public class Monk : TastyCastleUnit
{
    GameObject throwPosition;

    private void Start()
    {
        // Found once in Start, which runs before the first Update can begin the attack loop whose
        // animation event calls Attack.
        throwPosition = transform.Find("LightPosition").gameObject;
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);

        attackRange *= (1 + DataManager.Instance.GetItemCalculateValue(7) / 100f);
    }

    public void Attack()
    {
        ProjectileAttack attack = ObjectPool.Instance.GetSpecialAttack("Projectile", (int)eProjectiles.Light, throwPosition.transform.position).GetComponent<ProjectileAttack>();

        EventManager.Instance.onPlaySound(39);

        if (targetObject != null)
        {
            // The target's layer goes to the projectile; castle and open-ground shots pass 0.
            attack.Init(theme, targetObject.transform.position, CalculateCriticalDamage(), attackRange, 1, targetObject.layer);
        }
        else
        {
            if (isTowerAttack)
            {
                attack.Init(theme, targetOther.transform.position, CalculateCriticalDamage(), attackRange, 1, 0);
            }
            else
            {
                attack.Init(theme, targetVector, CalculateCriticalDamage(), attackRange, 1, 0);
            }
        }
    }
}
