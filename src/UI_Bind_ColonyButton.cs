/*
 * Sets up one colony button on the map. Init shows the cleared castle look, or else the
 * recommended stage level plus an accent marker for non-crystal rewards. It also registers a click
 * that passes the button's local position and id to the callback. StateChange applies the cleared
 * look.
 */
using UnityEngine;
using System;
using Firebase.Analytics;

public class UI_Bind_ColonyButton : UI_Base {
    public int id;
    public UISprite colonySprite;
    public UILabel stageLabel;
    public GameObject accentObject;
    public UIButton colonyButton;

    //select된 버튼 position
    public void Init(int id, Action<Vector3, int> onAction) {
        this.id = id;
        if (DataManager.Instance.GetColonyInfo(id).colony_clear_state == 1) {
            StateChange();
        }
        else {
            stageLabel.text = DataManager.Instance.GetDataList<ColonyData>()[id].recommended_stage_level.ToString();
            if (DataManager.Instance.GetDataList<ColonyData>()[id].reward_kinds != 0) {
                accentObject.SetActive(true);
            }
        }
        colonyButton.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(4);
            // The lambda captures the Init parameter id, which matches the value stored in
            // this.id.
            onAction(this.transform.localPosition, id);
        }));
    }

    public void StateChange() {
        stageLabel.gameObject.SetActive(false);
        accentObject.SetActive(false);
        colonySprite.spriteName = "castle_large";
        colonyButton.normalSprite = "castle_large";
    }
}
