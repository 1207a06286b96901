/*
 * Caster unit that always spawns a pooled splash at its MagicPosition child, ignoring any target.
 * The splash carries critical-rolled damage and the unit's facing as direction.
 */
using UnityEngine;

public class ForestMagician : TastyCastleUnit
{
    GameObject magicPosition;
    // Use this for initialization
    void Start()
    {
        // Attack depends on this field, so Start must have found the MagicPosition child before
        // any attack.
        magicPosition = transform.Find("MagicPosition").gameObject;
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {

        // Only a y rotation of exactly 180 gives 1; every other angle gives 0.
        int direction = 0;
        if (transform.eulerAngles.y == 180)
        {
            direction = 1;
        }
        EventManager.Instance.onPlaySound(59);
        SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 3, magicPosition.transform.position).GetComponent<SplashAttack>();
        splash.Init(theme, CalculateCriticalDamage(), direction);
    }
}
