/*
 * Archer unit that fires a pooled projectile from a child anchor at one of three aim points. It
 * prefers the current target object, then the tower target when isTowerAttack is set, and
 * otherwise a fallback vector. After base initialisation it scales its attack range by an item
 * value.
 */
using UnityEngine;

public class Archer : TastyCastleUnit
{
    GameObject arrowPosition;
    // Use this for initialization
    void Start()
    {
        // Cached once in Start and read on every Attack. If no child named ArrowPosition exists,
        // Find returns null and this line throws.
        arrowPosition = transform.Find("ArrowPosition").gameObject;
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Runs after base.Init so that it scales the range base.Init just set.
        attackRange = attackRange * (1 + DataManager.Instance.GetItemCalculateValue(27) / 100);
    }

    public void Attack()
    {
        // Only a y rotation of exactly 180 gives direction 1. Every other angle, including 0,
        // keeps -1.
        int direction = -1;
        if (transform.eulerAngles.y == 180)
        {
            direction = 1;
        }

        ProjectileAttack arrow = ObjectPool.Instance.GetSpecialAttack("Projectile", 6, arrowPosition.transform.position).GetComponent<ProjectileAttack>();
        EventManager.Instance.onPlaySound(31);
        if (targetObject != null)
        {
            arrow.Init(theme, targetObject.transform.position, CalculateCriticalDamage(), attackRange, direction, targetObject.layer, false);
        }
        else if (isTowerAttack == true)
        {
            // The tower shot ignores facing and always passes direction 1 and layer 0.
            arrow.Init(theme, targetOther.transform.position, CalculateCriticalDamage(), attackRange, 1, 0, false);
        }
        else
        {
            arrow.Init(theme, targetVector, CalculateCriticalDamage(), attackRange, direction, 0, false);
        }
    }
}
