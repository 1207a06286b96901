/*
 * Unit that attacks by spawning a pooled splash effect rather than hitting directly. The splash
 * lands on its target unit, or during a tower attack one unit left of the opposing castle at its
 * own height, or otherwise at targetVector.
 */
using UnityEngine;

public class EarthMagician : TastyCastleUnit
{
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        // direction is 1 when the unit faces +x (y rotation 180, as TastyCastleUnit.Update sets
        // for rightward facing) and 0 otherwise; it is handed to SplashAttack.Init.
        int direction = 0;
        if (transform.eulerAngles.y == 180)
        {
            direction = 1;
        }

        if (targetObject != null)
        {
            SplashAttack attack = ObjectPool.Instance.GetSpecialAttack("Splash", 0, targetObject.transform.position).GetComponent<SplashAttack>();
            attack.Init(theme, CalculateCriticalDamage(), direction);
            EventManager.Instance.onPlaySound(52);
        }
        else
        {
            if (isTowerAttack)
            {
                SplashAttack attack = ObjectPool.Instance.GetSpecialAttack("Splash", 0, new Vector3(targetOther.transform.position.x - 1, transform.position.y, 0)).GetComponent<SplashAttack>();
                attack.Init(theme, CalculateCriticalDamage(), direction);
                EventManager.Instance.onPlaySound(52);
            }
            else
            {
                SplashAttack attack = ObjectPool.Instance.GetSpecialAttack("Splash", 0, targetVector).GetComponent<SplashAttack>();
                attack.Init(theme, CalculateCriticalDamage(), direction);
                EventManager.Instance.onPlaySound(52);
            }
        }
    }
}
