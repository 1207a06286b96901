/*
 * Field-only save popup holding save info objects.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_Save : UI_Base {
    public GameObject[] saveInfoObject;
}
