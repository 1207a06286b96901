/*
 * One row in a unit count list. Init sets the unit sprite and the count "1". valueChange updates
 * the count, and at 0 shifts the list by 90 units and removes the row.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Bind_UnitList : UI_Base {
    public UISprite sprite;
    public UILabel label;
    public int id;

    public void Init(int id) {
        this.id = id;
        sprite.spriteName = DataManager.Instance.GetUnitData(id).res_name;
        this.label.text = "1";
    }

    public void valueChange(int value) {
        if (value == 0) {
            // Moves the clip offset of the panel three levels up by +90 and the grandparent by −90
            // together, so the view stays aligned after the row is removed. Unity defers Destroy,
            // so the label line below still runs.
            this.transform.parent.parent.parent.GetComponent<UIPanel>().clipOffset += Vector2.up * 90;
            this.transform.parent.parent.localPosition -= Vector3.up * 90;
            SetUIParent(this.transform.parent.parent);
            Close();
        } 
        this.label.text = value.ToString();
    }

}
