/*
 * Moves each object its particles hit 100 units toward positive x.
 */
using UnityEngine;

public class WaterWave : MonoBehaviour {
	void Start () {
		
	}
	
	void Update () {
        
    }

	void OnParticleCollision(GameObject other) {
		Debug.Log(other.name);
        other.transform.position -= Vector3.left * 100f;
	}
}
