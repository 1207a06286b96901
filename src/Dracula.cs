/*
 * Splash-attack unit that spawns a pooled effect at its target object, the tower target, or a
 * fallback vector, in that priority. The splash carries flat attackDamage with no critical roll
 * and the unit's facing as direction, and each branch plays the same sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Dracula : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        // Stays 0 unless the y rotation is exactly 180, which makes it 1.
        int direction = 0;
        if (transform.eulerAngles.y == 180)
        {
            direction = 1;
        }

        if (targetObject != null)
        {
            Vector3 splashPosition = targetObject.transform.position;
            // Lifts the splash 2 on y only for targets on the PLAYERRANGE layer; targets on other
            // layers keep their own position.
            if (targetObject.layer == (int)eLayer.PLAYERRANGE)
            {
                splashPosition.y += 2;
            }
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 8, splashPosition).GetComponent<SplashAttack>();
            // Damage is uncritical attackDamage in all three branches.
            splash.Init(theme, attackDamage, direction);
            EventManager.Instance.onPlaySound(56);
        }
        else if (isTowerAttack == true)
        {
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 8, targetOther.transform.position).GetComponent<SplashAttack>();
            splash.Init(theme, attackDamage, direction);
            EventManager.Instance.onPlaySound(56);
        }
        else
        {
            SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 8, targetVector).GetComponent<SplashAttack>();
            splash.Init(theme, attackDamage, direction);
            EventManager.Instance.onPlaySound(56);
        }
    }
}
