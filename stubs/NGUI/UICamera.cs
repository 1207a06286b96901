// Stand-in for NGUI's UICamera and NGUITools. The player sends touches through Press/Release.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static List<UICamera> list = new List<UICamera>();
    static GameObject pressed;

    // The Camera of the first enabled UICamera.
    public static Camera mainCamera
    {
        get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    public static void Press(GameObject go)
    {
        pressed = go;
        Notify(go, "OnPress", true);
    }

    // OnPress(false) to the pressed object, then OnClick if the pointer is still on it.
    public static void Release(GameObject hovered)
    {
        GameObject go = pressed;
        pressed = null;
        Notify(go, "OnPress", false);
        if (go != null && go == hovered) Notify(go, "OnClick", null);
    }

    static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}

public static class NGUITools
{
    // Leaves its parent at once, before the object is destroyed.
    public static void Destroy(Object obj)
    {
        GameObject go = obj as GameObject;
        if (go != null) go.transform.SetParent(null);
        Object.Destroy(obj);
    }
}
