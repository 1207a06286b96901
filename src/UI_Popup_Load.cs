/*
 * Load result popup. Init stores whether loading succeeded, and Load then switches to the INGAME
 * scene on success or closes the popup otherwise.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_Load : UI_Base {
    public GameObject[] loadInfoObject;
    public UILabel poplabel;
    bool succeed;

    public void Init(bool succeed) {
        this.succeed = succeed;
    }


    public void Load() {
        if (succeed) {
            App.Instance.ChangeScene(App.eSceneType.INGAME);
        }
        else {
            Close();
        }
    }
}
