/*
 * Self-destructing unit that moves faster by an item value after base initialisation. Its single
 * Attack spawns a pooled splash at its own position with critical-rolled damage and then calls
 * ReturnUnit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PirateDestruct : TastyCastleUnit
{
    // Update is called once per frame
    protected override void Update()
    {
        base.Update();
    }

    public override void Init(int id)
    {
        base.Init(id);
        // Scales moveSpeed up rather than shortening the delay, again after base.Init has set it.
        moveSpeed = moveSpeed * (1 + DataManager.Instance.GetItemCalculateValue(13) / 100);
    }

    public void Attack()
    {
        int direction = 0;
        if (transform.eulerAngles.y == 180)
        {
            direction = 1;
        }
        SplashAttack splash = ObjectPool.Instance.GetSpecialAttack("Splash", 1, transform.position).GetComponent<SplashAttack>();
        splash.Init(theme, CalculateCriticalDamage(), direction);
        EventManager.Instance.onPlaySound(51);
        // Called last, so the splash is spawned and initialised with this unit's theme and damage
        // before ReturnUnit runs.
        ReturnUnit();
    }
}
