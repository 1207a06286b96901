/*
 * Field-only item catalogue popup with page buttons, a page index, grids, and an embedded item
 * detail view.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Popup_ItemDex : UI_Base {
    public UIButton closeBtn;
    public UIButton nextBtn;
    public UIButton prevBtn;
    public UILabel indexLabel;

    public UIGrid verticalGrid;
    public UIGrid[] arrHorizontalGrid;

    public int pageIndex;

    public UI_Bind_ItemInfo itemInfo;
}
