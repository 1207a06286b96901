/*
 * Pooled hit effect. It re-enables its particle children on each activation and returns itself to
 * ObjectPool after hideTime seconds or when EventManager raises onReturn.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour {
	public ParticleSystem[] particle;
	public float hideTime;
	private float elapsedTime;

    void Awake() {
		EventManager.Instance.onReturn += ReturnObject;
	}

	private void OnEnable() {
		for (int i = 0; i < particle.Length; i++) {
			particle[i].gameObject.SetActive(true);
		}
		elapsedTime = 0;
	}

	public void ReturnObject() {
		ObjectPool.Instance.ReturnObject(this.gameObject);
	}

	void Update () {
		elapsedTime += Time.deltaTime;
		if (elapsedTime > hideTime) {
			ReturnObject();
		}
    }
}
