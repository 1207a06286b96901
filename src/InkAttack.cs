using UnityEngine;

/// <summary>
/// Splash attack that also slows layer-10 units it hits for 3.
/// </summary>
public class InkAttack : SplashAttack
{
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        // 오징어 먹물 공격은 유닛들 이속 감소 특징이 있음
        if (collision.gameObject.layer == (int)eLayer.BT_ENEMY)
        {
            collision.GetComponent<TastyCastleUnit>().AttackSlow(3f);
        }
    }
}
