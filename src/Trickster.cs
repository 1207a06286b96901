/*
 * Ranged unit that widens attackRange by the item 19 percentage on Init. Its Attack throws the
 * Projectile special attack with index 4 from ThrowPosition at the target object, targetOther or
 * targetVector, in that priority.
 */
using UnityEngine;

public class Trickster : TastyCastleUnit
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
    /// 초기화 함수 ( 공격 범위에 대해 스킬 수식 적용 )
    /// </summary>
    /// <param name="id">식별 인덱스</param>
    public override void Init(int id)
    {
        base.Init(id);
        // attackRange is also passed to the projectile, so this lengthens its flight: range 10
        // with value 20 becomes 12, and the javelin returns to the pool after 13 units.
        attackRange *= 1f + (DataManager.Instance.GetItemCalculateValue(19) / 100f);
    }

    /// <summary>
    /// 공격 함수 ( 애니메이션 )
    /// </summary>
    public void Attack()
    {
        // direction is 1 only at a y rotation of exactly 180; the tower branch passes 1
        // regardless.
        int direction = -1;
        if (transform.eulerAngles.y == 180f)
        {
            direction = 1;
        }

        var javelin = ObjectPool.Instance.GetSpecialAttack("Projectile", 4, throwPosition.transform.position).GetComponent<ProjectileAttack>();
        EventManager.Instance.onPlaySound(49);
        if (targetObject != null)
        {
            // Damage comes from CalculateCriticalDamage, and isEnemy is false, so the javelin hits
            // only EnemyObject colliders.
            javelin.Init(theme, targetObject.transform.position, CalculateCriticalDamage(), attackRange, direction, targetObject.layer, false);
        }
        else if (isTowerAttack)
        {
            javelin.Init(theme, targetOther.transform.position, CalculateCriticalDamage(), attackRange, 1, 0, false);
        }
        else
        {
            javelin.Init(theme, targetVector, CalculateCriticalDamage(), attackRange, direction, 0, false);
        }
    }
}
