/*
 * Forest boss attacks built on BossObject: the normal attack fires a pooled projectile at the
 * target castle, pattern 1 drops a splash at 2.5x damage, pattern 2 summons enemy units while the
 * game is playing, and pattern 3 plants a thorn field that deals 1.3x damage per tick.
 */
using UnityEngine;

public class BossForest : BossObject {
	public GameObject normalPosition;
	public GameObject patternPosition1;
	public GameObject patternPosition3;

	public void NormalAttack() {
        EventManager.Instance.onPlaySound(31);
        ProjectileAttack attack = ObjectPool.Instance.GetBossAttack(9, normalPosition.transform.position).GetComponent<ProjectileAttack>();
        // The projectile aims at the castle's position at the moment of firing and uses the boss's
        // data.range. It needs targetCastle to have been set by SetTargetCastle first.
        attack.Init(theme, targetCastle.transform.position, attackDamage, data.range, 1, 0, true);
	}

    public void Pattern1() {
        EventManager.Instance.onPlaySound(32);
        SplashAttack attack = ObjectPool.Instance.GetBossAttack(10, patternPosition1.transform.position).GetComponent<SplashAttack>();
        attack.Init(theme, attackDamage * 2.5f, 1);
	}

	public void Pattern2() {
        // ObjectPool.GetUnit turns ids 112 to 115 into prefab names Enemy_12 to Enemy_15.
        // Difficulty raises the count from six to seven to eight.
        if (EventManager.Instance.onGetisPlaying()) {
			EventManager.Instance.onPlaySound(24);
			if (difficulty == 0) {
				ObjectPool.Instance.GetUnit(112);
				ObjectPool.Instance.GetUnit(113);
				ObjectPool.Instance.GetUnit(112);
				ObjectPool.Instance.GetUnit(113);
				ObjectPool.Instance.GetUnit(114);
				ObjectPool.Instance.GetUnit(115);
			} else if (difficulty == 1) {
				ObjectPool.Instance.GetUnit(112);
				ObjectPool.Instance.GetUnit(113);
				ObjectPool.Instance.GetUnit(114);
				ObjectPool.Instance.GetUnit(112);
				ObjectPool.Instance.GetUnit(113);
				ObjectPool.Instance.GetUnit(114);
				ObjectPool.Instance.GetUnit(115);
			} else {
				ObjectPool.Instance.GetUnit(112);
				ObjectPool.Instance.GetUnit(113);
				ObjectPool.Instance.GetUnit(114);
				ObjectPool.Instance.GetUnit(115);
				ObjectPool.Instance.GetUnit(112);
				ObjectPool.Instance.GetUnit(113);
				ObjectPool.Instance.GetUnit(114);
				ObjectPool.Instance.GetUnit(115);
			}
		}
	}

    public void Pattern3() {
        EventManager.Instance.onPlaySound(33);
        Thorn attack = ObjectPool.Instance.GetBossAttack(11, patternPosition3.transform.position).GetComponent<Thorn>();
        // Thorn deals this amount on every 0.2 second tick, so it is damage per tick, not a total.
        attack.Init(attackDamage*1.3f);
    }

	public void PlayBossForestSpawn() {
		EventManager.Instance.onPlaySound(30);
	}
}
