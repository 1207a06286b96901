/*
 * Ranged unit that always spawns a pooled splash at its InkPosition child with critical-rolled
 * damage, whatever its target. Its facing sets the splash direction.
 */
using UnityEngine;

public class OctoMan : TastyCastleUnit
{
    GameObject inkPosition;
    // Use this for initialization
    void Start()
    {
        // Found once in Start; Attack reads it and fails if the child was absent.
        inkPosition = transform.Find("InkPosition").gameObject;
    }


    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public void Attack()
    {
        // Only a y rotation of exactly 180 gives 1.
        int direction = 0;
        if (transform.eulerAngles.y == 180)
        {
            direction = 1;
        }
        EventManager.Instance.onPlaySound(57);
        SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 2, inkPosition.transform.position).GetComponent<SplashAttack>();
        splash.Init(theme, CalculateCriticalDamage(), direction);
    }
}
