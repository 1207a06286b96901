/*
 * Shared boss logic. InitBoss stores the unit data and difficulty and scales attack damage. Init
 * then sets hp and resets the attack-selection state, and StateChange uses that state to pick the
 * next animator trigger. TakeDamage raises patternPhase as hp falls, which widens the set of
 * patterns StateChange can choose from.
 */
using UnityEngine;

public class BossObject : TastyCastleOtherObject {
	public UnitData data;
	protected int difficulty;
	public Castle targetCastle;
	private Animator animator;
	private bool isDie;
	public float attackDamage;
	private int patternPhase;
	private int normalAttackFrequency;
	private bool isPhaseChangeStartPattern;
    private string[] animationName = new string[7];

	/// <summary>
	/// Must run before Init, which reads data, difficulty and the cached animator. Damage scales
	/// 1x, 15x or 50x with difficulty; for example, attack_damage 4 on difficulty 2 gives 200.
	/// </summary>
	public void InitBoss(UnitData data, int difficulty) {
		this.data = data;
		this.difficulty = difficulty;
		theme = data.theme;
		animator = GetComponent<Animator>();
		switch (difficulty) {
		case 0:
			attackDamage = data.attack_damage;
			break;
		case 1:
			attackDamage = data.attack_damage * 15;
			break;
		case 2:
			attackDamage = data.attack_damage * 50;
			break;
		}
	}

	/// <summary>
	/// Hp is taken from data.hp and scaled by difficulty: 1x, 16x or 125x. For example, hp 200 on
	/// difficulty 1 gives 3200.
	/// </summary>
	public override void Init(float maxHp) {
		if (difficulty == 0) {
			base.Init(data.hp);
		} else if (difficulty == 1) {
			base.Init(data.hp * 16);
		} else if (difficulty == 2) {
			base.Init(data.hp * 125);
		}
		isDie = false;
		animator.Rebind();
		patternPhase = 1;
		normalAttackFrequency = 1;
		isPhaseChangeStartPattern = false;
	}

	public void StateChange() {
		if (EventManager.Instance.onGetisPlaying()) {
			// The chance of a normal attack is 1 in normalAttackFrequency. After Init it is 1, so
			// the first choice is always a normal attack. Each normal attack adds 2 (1 in 3, then
			// 1 in 5). Each pattern resets it to 0, where Random.Range(0, 0) returns 0, forcing a
			// normal attack next and then a 1 in 2 chance.
			int random = Random.Range(0, normalAttackFrequency);
			if (random == 0) {
				animator.SetTrigger("trigger_Normal");
				normalAttackFrequency += 2;
			} else {
				if (patternPhase == 1) {
					animator.SetTrigger("trigger_pattern1");
				} else if (patternPhase == 2) {
					// The first pattern after a phase change is always that phase's new pattern.
					// After that, phase 2 rolls 85% pattern 1 and 15% pattern 2, and phase 3 rolls
					// 55% pattern 1, 15% pattern 2 and 30% pattern 3.
					if (isPhaseChangeStartPattern == true) {
						animator.SetTrigger("trigger_pattern2");
						isPhaseChangeStartPattern = false;
					} else {
						random = Random.Range(1, 101);
						if (random > 15) {
							animator.SetTrigger("trigger_pattern1");
						} else {
							animator.SetTrigger("trigger_pattern2");
						}
					}
				} else {
					if (isPhaseChangeStartPattern == true) {
						animator.SetTrigger("trigger_pattern3");
						isPhaseChangeStartPattern = false;
					} else {
						random = Random.Range(1, 101);
						if (random > 45) {
							animator.SetTrigger("trigger_pattern1");
						} else if (random > 30 && random <= 45) {
							animator.SetTrigger("trigger_pattern2");
						} else {
							animator.SetTrigger("trigger_pattern3");
						}
					}
				}
				normalAttackFrequency = 0;
			}
		}
	}

	public void IdleChange() {
		animator.SetTrigger("trigger_idle");
	}

	public void SetTargetCastle(Castle castle) {
		targetCastle = castle;
	}

	public void Die() {
		if (isDie == false) {
			isDie = true;
            animator.SetTrigger("trigger_Die");
		}
    }

    private void EndSynevan() {
        EventManager.Instance.onEndGame(name);
        EventManager.Instance.onChangeGameState(false);
    }

	public override void TakeDamage(int theme, float attackDamage, eAttackType attackType = eAttackType.NONE, float yPos = 0.0f) {
		base.TakeDamage(theme, attackDamage, attackType, yPos);
		if (hp > 0 && attackType != eAttackType.NONE) {
			int type = (int)attackType;
            Vector3 pos = transform.position;
            pos.y = yPos;
            pos.x -= 1;
            pos.x += Random.Range(-0.1f, 0.1f);
            pos.y += Random.Range(-0.1f, 0.1f);
			ObjectPool.Instance.GetHitEffect(type).transform.position = pos;
		}
		// The phase only rises. One hit that takes hp from above 50% to 30% or below goes straight
		// to phase 3; for example, maxHp 1000 and hp 280 gives phase 3.
		if (patternPhase < 3 && (hp / maxHp) <= 0.3f) {
			patternPhase = 3;
			isPhaseChangeStartPattern = true;
		} else if (patternPhase < 2 && (hp / maxHp) <= 0.5f) {
			patternPhase = 2;
			isPhaseChangeStartPattern = true;
		}
	}
}
