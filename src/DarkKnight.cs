/*
 * Unit that throws the Splash special attack with index 4 at its ExplosionPosition child, found in
 * Start, with damage taken from CalculateCriticalDamage.
 */
using UnityEngine;

public class DarkKnight : TastyCastleUnit
{
    GameObject explosionPosition;
    
    void Start()
    {
        explosionPosition = transform.Find("ExplosionPosition").gameObject;
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 폭발 투척 함수 ( 애니메이션 )
    /// </summary>
    public void Attack()
    {
        EventManager.Instance.onPlaySound(52);
        // direction becomes 1 only at a y rotation of exactly 180; any other angle, 179.9
        // included, gives 0 and the opposite splash facing.
        int direction = 0;
        if (transform.eulerAngles.y == 180f)
        {
            direction = 1;
        }
        var explosion = ObjectPool.Instance.GetSpecialAttack("Splash", 4, explosionPosition.transform.position).GetComponent<SplashAttack>();
        explosion.Init(theme, CalculateCriticalDamage(), direction);
    }
}
