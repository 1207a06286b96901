/*
 * Ranged unit that throws the Projectile special attack with index 5 from ThrowPosition at the
 * target object, targetOther or targetVector, in that priority. Damage comes from
 * CalculateCriticalDamage, and isEnemy is false, so only EnemyObject colliders are hit.
 */
using UnityEngine;

public class FlyingSoldier : TastyCastleUnit
{
    GameObject throwPosition;
    
    void Start()
    {
        throwPosition = transform.Find("ThrowPosition").gameObject;
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 창 투척 함수 ( 애니메이션 )
    /// </summary>
    public void Attack()
    {
        // A y rotation of exactly 180 gives direction 1 and any other angle gives -1; the tower
        // branch ignores this and passes 1.
        int direction = -1;
        if (transform.eulerAngles.y == 180f)
        {
            direction = 1;
        }
        
        var spear = ObjectPool.Instance.GetSpecialAttack("Projectile", 5, throwPosition.transform.position).GetComponent<ProjectileAttack>();
        EventManager.Instance.onPlaySound(48);
        if (targetObject != null)
        {
            // Passing the target's layer lets ProjectileAttack raise the aim 2 units for targets
            // on a range layer.
            spear.Init(theme, targetObject.transform.position, CalculateCriticalDamage(), attackRange, direction, targetObject.layer, false);
        }
        else if(isTowerAttack)
        {
            spear.Init(theme, targetOther.transform.position, CalculateCriticalDamage(), attackRange, 1, 0, false);
        }
        else
        {
            spear.Init(theme, targetVector, CalculateCriticalDamage(), attackRange, direction, 0, false);
        }
    }
}
