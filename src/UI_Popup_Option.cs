/*
 * Options popup with main and effect sound sliders, slider change hooks, and close, save and load
 * buttons.
 */
using UnityEngine;

public class UI_Popup_Option : UI_Base {
    public UISlider mainSoundSlider;
    public UISlider sfxSoundSlider;

    public UIButton closeBtn;
    public UIButton saveBtn;
    public UIButton loadBtn;    

    public void OnMainChange() {
    }

    public void OnSFXChange() {
    }
}
