/*
 * Inspector references for the random box popup, with no behaviour here.
 */
using UnityEngine;

public class UI_Popup_RandomBox : UI_Base
{
    public UIButton closeBtn;
    public UIButton openOneBoxBtn;
    public UIButton openTenBoxBtn;
    public GameObject[] lockObject;
}
