/*
 * Sea boss attacks built on BossObject: a pooled projectile at the target castle for the normal
 * attack, a splash at 2.5x damage for pattern 1, a burst of summoned enemy units for pattern 2 and
 * a larger splash at 3x damage for pattern 3. Each attack plays its own sound.
 */
using UnityEngine;

public class BossSea : BossObject {
	public GameObject normalPosition;
	public GameObject patternPosition1;
	public GameObject patternPosition3;

	public void NormalAttack() {
        EventManager.Instance.onPlaySound(26);
        ProjectileAttack attack = ObjectPool.Instance.GetBossAttack(3, normalPosition.transform.position).GetComponent<ProjectileAttack>();
        // Vector3 is copied, so the projectile aims at where the castle stood at this moment. It
        // also carries data.range and the boss's theme.
        attack.Init(theme, targetCastle.transform.position, attackDamage, data.range, 1, 0, true);
	}

    public void Pattern1() {
        EventManager.Instance.onPlaySound(27);
        SplashAttack attack = ObjectPool.Instance.GetBossAttack(4, patternPosition1.transform.position).GetComponent<SplashAttack>();
        attack.Init(theme, attackDamage * 2.5f, 1);
	}

	public void Pattern2() {
        // Nothing is summoned once the game has stopped. Ids 104 to 107 resolve to Enemy_04 to
        // Enemy_07: six units on difficulty 0, seven on 1 and eight on any other value.
        if (EventManager.Instance.onGetisPlaying()) {
			EventManager.Instance.onPlaySound(24);
			if (difficulty == 0) {
                ObjectPool.Instance.GetUnit(104);
				ObjectPool.Instance.GetUnit(105);
				ObjectPool.Instance.GetUnit(104);
				ObjectPool.Instance.GetUnit(105);
				ObjectPool.Instance.GetUnit(106);
				ObjectPool.Instance.GetUnit(107);
			} else if (difficulty == 1) {
                ObjectPool.Instance.GetUnit(104);
                ObjectPool.Instance.GetUnit(105);
				ObjectPool.Instance.GetUnit(106);
				ObjectPool.Instance.GetUnit(104);
				ObjectPool.Instance.GetUnit(105);
				ObjectPool.Instance.GetUnit(106);
				ObjectPool.Instance.GetUnit(107);
			} else {
                ObjectPool.Instance.GetUnit(104);
                ObjectPool.Instance.GetUnit(105);
				ObjectPool.Instance.GetUnit(106);
				ObjectPool.Instance.GetUnit(107);
				ObjectPool.Instance.GetUnit(104);
				ObjectPool.Instance.GetUnit(105);
				ObjectPool.Instance.GetUnit(106);
				ObjectPool.Instance.GetUnit(107);
			}
		}
	}

	public void Pattern3() {
        EventManager.Instance.onPlaySound(29);
        SplashAttack attack = ObjectPool.Instance.GetBossAttack(5, patternPosition3.transform.position).GetComponent<SplashAttack>();
        attack.Init(theme, attackDamage * 3, 1);
	}

	public void PlaySeaSpawn() {
		EventManager.Instance.onPlaySound(25);
	}
}
