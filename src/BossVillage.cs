/*
 * Village boss attacks built on BossObject: the normal attack fires a pooled projectile toward the
 * target castle, pattern 1 spawns a splash at 2.5x damage, pattern 2 summons enemy units while
 * play continues, and pattern 3 opens a black hole initialised with 3.5x damage.
 */
using UnityEngine;

public class BossVillage : BossObject {
	public GameObject normalPosition;
	public GameObject patternPosition1;
	public GameObject patternPosition3;

	public void NormalAttack() {
        EventManager.Instance.onPlaySound(39);
        ProjectileAttack attack = ObjectPool.Instance.GetBossAttack(0, normalPosition.transform.position).GetComponent<ProjectileAttack>();
        attack.Init(theme, targetCastle.transform.position, attackDamage, data.range, 1, 0, true);
	}

    public void Pattern1() {
        EventManager.Instance.onPlaySound(40);
        SplashAttack attack = ObjectPool.Instance.GetBossAttack(1, patternPosition1.transform.position).GetComponent<SplashAttack>();
        attack.Init(theme, attackDamage * 2.5f, 1);
	}

	public void Pattern2() {
        // Ids 100 to 103 become Enemy_00 to Enemy_03. Id 100 is the lowest id that
        // ObjectPool.GetUnit treats as an enemy and spawns on the right side. The count grows from
        // six to seven to eight with difficulty.
        if (EventManager.Instance.onGetisPlaying()) {
			EventManager.Instance.onPlaySound(24);
			if (difficulty == 0) {
				ObjectPool.Instance.GetUnit(100);
				ObjectPool.Instance.GetUnit(101);
				ObjectPool.Instance.GetUnit(100);
				ObjectPool.Instance.GetUnit(101);
				ObjectPool.Instance.GetUnit(102);
				ObjectPool.Instance.GetUnit(103);
			} else if (difficulty == 1) {
                ObjectPool.Instance.GetUnit(100);
                ObjectPool.Instance.GetUnit(101);
				ObjectPool.Instance.GetUnit(102);
				ObjectPool.Instance.GetUnit(100);
				ObjectPool.Instance.GetUnit(101);
				ObjectPool.Instance.GetUnit(102);
				ObjectPool.Instance.GetUnit(103);
			} else {
                ObjectPool.Instance.GetUnit(100);
                ObjectPool.Instance.GetUnit(101);
				ObjectPool.Instance.GetUnit(102);
				ObjectPool.Instance.GetUnit(103);
				ObjectPool.Instance.GetUnit(100);
				ObjectPool.Instance.GetUnit(101);
				ObjectPool.Instance.GetUnit(102);
				ObjectPool.Instance.GetUnit(103);
			}
		}
	}

	public void Pattern3() {
        EventManager.Instance.onPlaySound(41);
        // Pooled boss attack 2 must carry a BlackHole component. It receives only damage; unlike
        // the splash attacks, it is not given the theme.
        BlackHole attack = ObjectPool.Instance.GetBossAttack(2, patternPosition3.transform.position).GetComponent<BlackHole>();
        attack.Init(attackDamage*3.5f);
    }

    public void BossSpawnSfx() {
		EventManager.Instance.onPlaySound(38);
    }
}
