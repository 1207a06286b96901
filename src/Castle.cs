/*
 * Castle that takes hits, repairs by a percentage of max hp and plays a break animation. Every
 * damage with an attack type spawns a pooled hit effect beside the wall, offset toward the field
 * according to whether it is the AllyCastle and how high the hit lands.
 */
using UnityEngine;

public class Castle : TastyCastleOtherObject {
    public string animName;
    public ParticleSystem particle;

    private void Awake() {
		anim = transform.GetComponent<Animation>();
		theme = (int)eTheme.POISON;
		// animName ends as the last state iterated, so with a single clip it holds that clip's
		// name.
		foreach (AnimationState state in anim) {
            animName = state.name;
		}
	}

	public override void Init(float maxHp) {
		base.Init(maxHp);
		AnimationReset();
	}

    public void PlayCastleBreakAnimation() {
        particle.Play();
        anim.Play(animName);
    }

	public void RepairCastle(float value) {
		if (hp > 0) {
            // value is a percent of maxHp: maxHp 500 and value 10 adds 50, clamped to maxHp. A
            // castle at 0 hp is not repaired.
            hp += (maxHp / 100f * value);
            if (hp > maxHp)
                hp = maxHp;
            EventManager.Instance.onRefreshHpBar(0, hp / maxHp);
        }
    }

    private void BreakCastle() {
        EventManager.Instance.onEndGame(name);
        EventManager.Instance.onChangeGameState(false);
    }

	/// <summary>
	/// Plays, stops and samples the clip with the state enabled for one sample, which poses the
	/// castle at the clip's start without running it.
	/// </summary>
	public override void AnimationReset() {
        anim.Play(animName);
        anim.Stop();
		anim[animName].enabled = true;
		anim.Sample();
        anim[animName].enabled = false;
	}

	public override void TakeDamage(int theme, float attackDamage, eAttackType attackType = eAttackType.NONE, float yPos = 0f) {
		base.TakeDamage(theme, attackDamage, attackType, yPos);
		if (attackType != eAttackType.NONE) {
			int type = (int)attackType;
			Vector3 pos = this.transform.position;
			pos.y = yPos;
			// Hits no lower than 0.45 below the castle's y are placed near the wall (offset 0.4 or
			// -0.3). Lower hits are placed further out (1.3 or -1.2); for example, castle y 0 and
			// yPos -0.5 uses the far offset.
			if (yPos >= this.transform.position.y - 0.45f) {
				if (this.gameObject.name == "AllyCastle") {
					pos.x += 0.4f;
				} else {
					pos.x -= 0.3f;
				}
			} else {
				if (this.gameObject.name == "AllyCastle") {
					pos.x += 1.3f;
				} else {
					pos.x -= 1.2f;
				}
			}
			pos.x += Random.Range(-0.1f, 0.1f);
			pos.y += Random.Range(-0.1f, 0.1f);
			ObjectPool.Instance.GetHitEffect(type).transform.position = pos;
		}
    }

    public void PlayBreakSound() {
        EventManager.Instance.onPlaySound(64);
    }
}
