/*
 * Ranged unit that throws a pooled Stone projectile from its ThrowPosition child at its target
 * unit, or the opposing castle during a tower attack, or otherwise targetVector.
 */
using UnityEngine;

public class VillageYouth : TastyCastleUnit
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

    public override void Init(int id)
    {
        base.Init(id);

        // Range grows by item 0's value as a percent, e.g. 5 becomes 6 at a value of 20; reaching
        // 4 or more lets Update target the range layers too.
        attackRange *= (1 + DataManager.Instance.GetItemCalculateValue(0) / 100f);
    }

    public void Attack()
    {
        ProjectileAttack attack = ObjectPool.Instance.GetSpecialAttack("Projectile", (int)eProjectiles.Stone, throwPosition.transform.position).GetComponent<ProjectileAttack>();

        EventManager.Instance.onPlaySound(48);

        if (targetObject != null)
        {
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
