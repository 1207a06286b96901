/*
 * Castle boss attacks built on BossObject: the normal attack damages the target castle directly,
 * pattern 1 spawns a pooled splash at 2.5x damage, pattern 2 summons enemy units, and pattern 3
 * spawns a laser splash at 5x damage. Theme, difficulty, attackDamage and targetCastle come from
 * BossObject, so InitBoss and SetTargetCastle must have run before these methods are called.
 */
using UnityEngine;

public class BossCastle : BossObject {
	public GameObject normalPosition;
	public GameObject patternPosition1;
	public GameObject patternPosition3;

	public void NormalAttack() {
		// No projectile is spawned; the hit lands at once, and 0.689 is passed as the y at which
		// the castle places its hit effect.
		targetCastle.TakeDamage(theme, attackDamage, eAttackType.STING, 0.689f);
	}

    public void Pattern1() {
		EventManager.Instance.onPlaySound(36);
		SplashAttack attack = ObjectPool.Instance.GetBossAttack(7, patternPosition1.transform.position).GetComponent<SplashAttack>();
        attack.Init(theme, attackDamage * 2.5f, 1);
	}

	public void Pattern2() {
        // Units are summoned only while the game is playing. Ids 108 to 111 map to pooled prefabs
        // Enemy_08 to Enemy_11: six units on difficulty 0, seven on 1 and eight on any other
        // value.
        if (EventManager.Instance.onGetisPlaying()) {
			EventManager.Instance.onPlaySound(24);
			if (difficulty == 0) {
				ObjectPool.Instance.GetUnit(108);
				ObjectPool.Instance.GetUnit(109);
				ObjectPool.Instance.GetUnit(108);
				ObjectPool.Instance.GetUnit(109);
				ObjectPool.Instance.GetUnit(110);
				ObjectPool.Instance.GetUnit(111);
			} else if (difficulty == 1) {
				ObjectPool.Instance.GetUnit(108);
				ObjectPool.Instance.GetUnit(109);
				ObjectPool.Instance.GetUnit(110);
				ObjectPool.Instance.GetUnit(108);
				ObjectPool.Instance.GetUnit(109);
				ObjectPool.Instance.GetUnit(110);
				ObjectPool.Instance.GetUnit(111);
			} else {
				ObjectPool.Instance.GetUnit(108);
				ObjectPool.Instance.GetUnit(109);
				ObjectPool.Instance.GetUnit(110);
				ObjectPool.Instance.GetUnit(111);
				ObjectPool.Instance.GetUnit(108);
				ObjectPool.Instance.GetUnit(109);
				ObjectPool.Instance.GetUnit(110);
				ObjectPool.Instance.GetUnit(111);
			}
		}
	}

	public void Pattern3() {
        EventManager.Instance.onPlaySound(37);
        // The pooled object must carry both SplashAttack and Laser. The laser receives the anchor
        // transform, so the beam's start follows patternPosition3 every frame.
        GameObject laserAttack = ObjectPool.Instance.GetBossAttack(8, patternPosition3.transform.position);
		SplashAttack attack = laserAttack.GetComponent<SplashAttack>();
		Laser laser = laserAttack.GetComponent<Laser>();
		laser.Init(patternPosition3.transform);
		attack.Init(theme, attackDamage * 5, 1);
	}

	public void PlaySpear() {
		EventManager.Instance.onPlaySound(35);
	}

	public void PlayBossSound1() {
		EventManager.Instance.onPlaySound(32);
	}

	public void PlayBossSound2() {
		EventManager.Instance.onPlaySound(34);
	}
}
