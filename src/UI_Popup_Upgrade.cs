using UnityEngine;

/// <summary>
/// Inspector references for the upgrade popup; UI_Bind_Upgrade sets the four skill slot sprites
/// when the equipped skills refresh.
/// </summary>
public class UI_Popup_Upgrade : UI_Base
{
    public UIGrid[] arrGridList;
    public UIButton[] arrTabBtn;
    public UIButton helpBtn;
    public UITable table;
    public UILabel crystalLabel;
    public UIButton closeButton;
    public UISprite skill1Sprite, skill2Sprite, skill3Sprite, skill4Sprite;
    public UISprite selectSkillSprite;
    public GameObject selectSpriteObject;
}
