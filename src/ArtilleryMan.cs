/*
 * Artillery unit whose attack drops a pooled splash effect on its target instead of firing a
 * projectile. The spawn point comes from the target object, then the tower target, then a fallback
 * vector, in that priority. Each branch initialises the splash with critical-rolled damage and
 * plays the same sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ArtilleryMan : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        // Defaults to 0 here rather than -1. Only a y rotation of exactly 180 yields 1.
        int direction = 0;
        if (transform.eulerAngles.y == 180)
        {
            direction = 1;
        }

        if (targetObject != null)
        {
            Vector3 splashPosition = targetObject.transform.position;
            // Targets on the ENEMYRANGE layer get the splash raised by 2 on y; targets on other
            // layers use their position unchanged.
            if (targetObject.layer == (int)eLayer.ENEMYRANGE)
            {
                splashPosition.y += 2;
            }
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 9, splashPosition).GetComponent<SplashAttack>();
            splash.Init(theme, CalculateCriticalDamage(), direction);
            EventManager.Instance.onPlaySound(51);
        }
        else if (isTowerAttack == true)
        {
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 9, targetOther.transform.position).GetComponent<SplashAttack>();
            splash.Init(theme, CalculateCriticalDamage(), direction);
            EventManager.Instance.onPlaySound(51);
        }
        else
        {
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 9, targetVector).GetComponent<SplashAttack>();
            splash.Init(theme, CalculateCriticalDamage(), direction);
            EventManager.Instance.onPlaySound(51);
        }
    }
}
