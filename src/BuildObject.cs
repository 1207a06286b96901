using UnityEngine;

/// <summary>
/// Object built inside the castle. Once established it sits on layer 8 with tag "build_object"; its child
/// "delete" (layer 8, tag "build_delete", with a collider) is the delete part, shown while selected.
/// </summary>
public class BuildObject : MonoBehaviour {
    public int id;
    protected GameObject deleteObject;

    protected virtual void Awake() {
        deleteObject = transform.Find("delete").gameObject;
        EventManager.Instance.onReturn += ReturnObject;
    }

    public void Init(int id) {
        this.id = id;
        DeselectBuildObject();
    }

    /// <summary>
    /// Pays the current price out of the in-game jewels, then lists the unit, which raises the price.
    /// </summary>
    public void Establish() {
        float[] cost = EventManager.Instance.onReturnManneCost(id);
        float[] jewels = EventManager.Instance.onGetIngameJewel();
        for (int i = 0; i < jewels.Length; i++) {
            jewels[i] -= cost[i];
        }
        gameObject.layer = 8;
        gameObject.tag = "build_object";
        EventManager.Instance.onAddDictionary(id);
        EventManager.Instance.onRefreshIngameUpUI();
    }

    public void SelectBuildObject() {
        deleteObject.SetActive(true);
    }

    public void DeselectBuildObject() {
        deleteObject.SetActive(false);
    }

    // Taken back by the player: the price goes down again.
    public void ReturnBuildObject() {
        EventManager.Instance.onMinusCost(id);
        ReturnObject();
    }

    // At the end of a game every build goes back; the costs are reset when the next one starts.
    void ReturnObject() {
        if (gameObject.activeSelf) {
            ObjectPool.Instance.ReturnObject(gameObject);
        }
    }
}
