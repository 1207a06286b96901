/*
 * Named object pool. objectList holds returned, inactive objects, and each Get method reuses the
 * first entry whose name matches the requested prefab name, reactivating it and removing it from
 * the list. If there is no match, it instantiates the prefab from ResourceManager. Retrieved
 * objects are reparented under the root's OutCastle or InCastle branch, and ReturnObject hides
 * them under the pool again. Instance is set in Awake, so callers must run after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour {
	public static ObjectPool Instance;
	public List<GameObject> objectList;
	public GameObject[] arrSpawnAxis;
	private float leftPositionLimit;
	private float rightPositionLimit;
	private float upPositionLimit;
	private float downPositionLimit;

    /// <summary>
    /// Spawn bounds come from the local positions of two marker objects: index 0 gives the left x
    /// and top y, and index 1 gives the right x and bottom y.
    /// </summary>
    private void Awake() {
		Instance = this;
		leftPositionLimit = arrSpawnAxis[0].transform.localPosition.x;
		upPositionLimit = arrSpawnAxis[0].transform.localPosition.y;
		rightPositionLimit = arrSpawnAxis[1].transform.localPosition.x;
		downPositionLimit = arrSpawnAxis[1].transform.localPosition.y;
	}

	/// <summary>
	/// Reuses a pooled object with this exact name. Otherwise it creates a Mannequin prefab for
	/// "mannequin" and a Box prefab for any other name.
	/// </summary>
	public GameObject GetBuildObject(string name) {
        List<GameObject> matches = objectList.FindAll((x) => x.name == name);
		GameObject obj;
		if (matches.Count > 0) {
			obj = matches[0];
			obj.SetActive(true);
			objectList.Remove(obj);
		} else if (name == "mannequin") {
            obj = CreateObject("Mannequin", 0);
        } else {
            obj = CreateObject("Box", 0);
		}
        obj.transform.SetParent(transform.root.Find("InCastle").Find("mannequin_field"));
        return obj;
    }

	public GameObject GetUnit(int id) {
        string unitName = string.Empty;
        // Ids below 100 are allies named Chara_NN. Ids of 100 and above are enemies with 100
        // subtracted, so 108 looks up Enemy_08.
        if (id < 100) unitName = string.Format("Chara_{0:00}", id);
        else unitName = string.Format("Enemy_{0:00}", id - 100);
        List<GameObject> matches = objectList.FindAll((x) => x.name == unitName);
        GameObject obj;
        if (matches.Count > 0) {
            obj = matches[0];
            obj.SetActive(true);
            objectList.Remove(obj);
		} else {
			if (id < 100) {
                obj = CreateObject("AllyUnit", id);
			} else {
                obj = CreateObject("EnemyUnit", id);
			}
		}
        obj.transform.SetParent(transform.root.Find("OutCastle").Find("UnitField"));
        // Allies appear within 1 unit of the left bound. Enemies appear at x 2.5 when onBySynevan
        // reports true, and at the right bound otherwise. Both get a random y between the bottom
        // and top bounds.
        if (id < 100) {
			obj.transform.localPosition =
				new Vector3(Random.Range(leftPositionLimit - 1, leftPositionLimit + 1), Random.Range(downPositionLimit, upPositionLimit), 0);
        } else {
			if (EventManager.Instance.onBySynevan()) {
                obj.transform.localPosition = new Vector3(2.5f, Random.Range(downPositionLimit, upPositionLimit), 0);
            } else {
                obj.transform.localPosition =
                    new Vector3(rightPositionLimit, Random.Range(downPositionLimit, upPositionLimit), 0);
            }
        }
		// Init runs on both reused and newly created units, so a pooled unit is reset for this id.
		obj.GetComponent<TastyCastleUnit>().Init(id);
		return obj;
	}

	public GameObject GetSpecialAttack(string type, int id, Vector3 position) {
        string attackName = string.Empty;
        if (type == "Projectile") {
            attackName = string.Format("Projectile_{0:00}", id);
        } else if (type == "Splash") {
            attackName = string.Format("Splash_{0:00}", id);
		} 
        List<GameObject> matches = objectList.FindAll((x) => x.name == attackName);
        GameObject obj;
        if (matches.Count > 0) {
			obj = matches[0];
			obj.SetActive(true);
			objectList.Remove(obj);
		} else {
            obj = CreateObject(type, id);
		}
        obj.transform.SetParent(transform.root.Find("OutCastle"));
        obj.transform.position = position;
		return obj;
	}

    public GameObject GetBossAttack(int id, Vector3 position) {
        // Boss attacks are matched as Boss_AttackNN, so id 7 finds Boss_Attack07.
        List<GameObject> matches = objectList.FindAll((x) => x.name == string.Format("Boss_Attack{0:00}", id));
        GameObject obj;
        if (matches.Count > 0) {
            obj = matches[0];
            obj.SetActive(true);
            objectList.Remove(obj);
        } else {
            obj = CreateObject("BossAttack", id);
        }
        obj.transform.SetParent(transform.root.Find("OutCastle"));
        obj.transform.position = position;
        return obj;
    }

	public GameObject GetSkill(int id) {
        string skillName = string.Format("Skill_{0:00}", id);
		List<GameObject> matches = objectList.FindAll((x) => x.name == skillName);
		GameObject obj;
		if (matches.Count > 0) {
			obj = matches[0];
			obj.SetActive(true);
			objectList.Remove(obj);
		} else {
			obj = CreateObject("Skill", id);
		}
        obj.transform.SetParent(transform.root.Find("OutCastle"));
		return obj;
	}

	public GameObject GetHurtDamage() {
        List<GameObject> matches = objectList.FindAll((x) => x.name == "HurtDamage");
		GameObject obj;
		if (matches.Count > 0) {
			obj = matches[0];
			obj.SetActive(true);
			objectList.Remove(obj);
		} else {
			obj = CreateObject("Hurt", 0);
        }
        obj.transform.SetParent(transform.root.Find("OutCastle"));
		return obj;
	}

	public GameObject GetHitEffect(int id) {
        // Hit effects use no zero padding, so id 3 matches HitEffect3.
        List<GameObject> matches = objectList.FindAll((x) => x.name == string.Format("HitEffect{0}", id));
		GameObject obj;
		if (matches.Count > 0) {
			obj = matches[0];
			obj.SetActive(true);
			objectList.Remove(obj);
		} else {
			obj = CreateObject("HitEffect", id);
        }
        obj.transform.SetParent(transform.root.Find("OutCastle"));
		return obj;
	}

	private GameObject CreateObject(string objectType, int id) {
		GameObject prefab = ResourceManager.Instance.GetBattleResource(objectType, id);
		GameObject obj = Instantiate(prefab);
		// Instantiate appends (Clone) to the name, so the prefab name is restored for later name
		// lookups to find it.
		obj.name = prefab.name;
		return obj;
	}

	/// <summary>
	/// Reparents the object under the pool, moves it to the pool's position and deactivates it.
	/// Returning an object twice adds it to the list twice.
	/// </summary>
	public void ReturnObject(GameObject obj) {
		objectList.Add(obj);
		SetObjectParent(obj);
	}

    public void SetObjectParent(GameObject obj) {
		obj.transform.SetParent(this.transform);
		obj.transform.position = this.transform.position;
        obj.SetActive(false);
    }
}
