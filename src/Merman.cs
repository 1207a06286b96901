/*
 * Unit that spawns a pooled splash with flat attackDamage. Against a target object the splash
 * appears at the target. Against a tower or a fallback vector it appears at this unit's own height
 * with z forced to 0.
 */
using UnityEngine;

public class Merman : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        // 0 by default, and 1 only when the y rotation is exactly 180.
        int direction = 0;
        if (transform.eulerAngles.y == 180)
        {
            direction = 1;
        }
  
        if (targetObject != null)
        {
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 6, targetObject.transform.position).GetComponent<SplashAttack>();
            splash.Init(theme, attackDamage, direction);
            EventManager.Instance.onPlaySound(27);
            // The returns in the first two branches end Attack early; the chain behaves the same
            // without them.
            return;
        }
        else if (isTowerAttack == true)
        {
            // Places the splash 1.2 past the tower target on x, at this unit's y and at z 0.
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 6, new Vector3(targetOther.transform.position.x + 1.2f, transform.position.y, 0)).GetComponent<SplashAttack>();
            splash.Init(theme, attackDamage, direction);
            EventManager.Instance.onPlaySound(27);
            return;
        }
        else
        {
            // Keeps only targetVector's x and uses this unit's y and z 0.
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 6, new Vector3(targetVector.x, transform.position.y, 0)).GetComponent<SplashAttack>();
            splash.Init(theme, attackDamage, direction);
            EventManager.Instance.onPlaySound(27);
        }
    }
}
