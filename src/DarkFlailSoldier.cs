/*
 * Enemy-side unit that throws the Projectile special attack with index 9 from its ThrowPosition
 * child. The projectile is flagged isEnemy, so it damages PlayerObject colliders. It aims at the
 * target object, else targetOther, else targetVector.
 */
using UnityEngine;

public class DarkFlailSoldier : TastyCastleUnit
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
    /// 채찍 날리기 공격 함수 ( 애니메이션 )
    /// </summary>
    public void Attack()
    {
        EventManager.Instance.onPlaySound(45);
        var whip = ObjectPool.Instance.GetSpecialAttack("Projectile", 9, throwPosition.transform.position).GetComponent<ProjectileAttack>();
        // direction is -1 when the y rotation is exactly 0 and 1 otherwise; ProjectileAttack.Init
        // uses it to choose the sprite's orientation.
        int direction = 1;
        if (transform.eulerAngles.y == 0)
        {
            direction = -1;
        }
        if (targetObject != null)
        {
            whip.Init(theme, targetObject.transform.position, attackDamage, attackRange, direction, targetObject.layer, true);
        }
        else if (isTowerAttack)
        {
            // The tower throw passes direction -1 and layer 0, so no 2-unit aim raise applies.
            whip.Init(theme, targetOther.transform.position, attackDamage, attackRange, -1, 0, true);
        }
        else
        {
            whip.Init(theme, targetVector, attackDamage, attackRange, direction, 0, true);
        }
    }
}
