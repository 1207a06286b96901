/*
 * Unit that attacks by spawning the Splash special attack with index 7 at its ImpactPosition
 * child. That child is looked up once in Start, so Attack relies on Start having run.
 */
using UnityEngine;

public class Centaur : TastyCastleUnit
{
    GameObject impactPosition;
    
    void Start()
    {
        impactPosition = transform.Find("ImpactPosition").gameObject;
    }

    protected override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// 충격 함수 ( 애니메이션 )
    /// </summary>
    public void Attack()
    {
        // direction is 1 only when the y rotation is exactly 180, which SplashAttack.Init turns
        // into rotation zero; any other angle flips the splash 180 about y.
        int direction = 0;
        if (transform.eulerAngles.y == 180f)
        {
            direction = 1;
        }
        EventManager.Instance.onPlaySound(60);
        var impact = ObjectPool.Instance.GetSpecialAttack("Splash", 7, impactPosition.transform.position).GetComponent<SplashAttack>();
        impact.Init(theme, attackDamage, direction);
    }
}
