/*
 * Floating damage number: Init rewinds the hurt animation, writes the damage as an integer and
 * replays it. A global onReturn sends it back to the pool.
 */
using UnityEngine;

public class HurtDamage : MonoBehaviour {
	public TextMesh damageCountLabel;
	private Animation anim;
	private Vector3 labelStartPosition;

    private void Awake() {
        anim = GetComponent<Animation>();
		labelStartPosition = new Vector3(0, 0.3f, 0);
		EventManager.Instance.onReturn += ReturnObject;
	}

	public void Init(float damage, int sort) {
		damageCountLabel.transform.localPosition = labelStartPosition;
        anim.Play("hurt");
        anim.Stop();
        anim["hurt"].enabled = true;
        anim.Sample();
        anim["hurt"].enabled = false;
        // Damage is truncated, with a floor of 1: 12.9 shows 12 and 0.4 shows 1.
        if (damage > 1) {
            damageCountLabel.text = ((int)damage).ToString();
        } else {
            damageCountLabel.text = "1";
        }
		anim.Play("hurt");
	}

	public void ReturnObject() {
        // Skips objects already in the pool, so onReturn cannot add this one to the list twice.
        if (gameObject.activeSelf)
		    ObjectPool.Instance.ReturnObject(this.gameObject);
	}
}
