/*
 * Runs the colony map screen. Awake sets up 120 colony buttons, totals the crystal rewards and the
 * clear count from the colonies already cleared, and wires the close, info-popup and tab-switch
 * buttons. Tapping a colony calls ColonyPopupView, which starts a short coroutine that scrolls the
 * panel toward that button and fills the shared colonyInfo popup through ColonyInfoView. The id
 * stored there in selectedColonyId is what the popup's start button uses to launch a COLONY game.
 * When a colony is cleared, EventManager calls ColonyStateChange, which adds the colony to the
 * totals and switches its button to the cleared look.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Firebase.Analytics;

public class UI_Bind_Colony : UI_Base {
    public UIPanel colonyScrollViewPanel;
    public UIButton closeBtn;
    public UILabel crystalLabel;
    public UILabel clearCountLabel;
    public UI_Bind_ColonyButton[] arrColonyButtons; //식민지 버튼
    public UI_Popup_ColonyInfo colonyInfo;
    public UIButton colonyChangeBtn;
    public GameObject[] colonyTab;

    //정보
    private int colonyReward; //식민지 보상
    private int colonyClear; //식민지 클리어 수
    private int selectedColonyId; //식민지 버튼 번호
    private int colonyTabIndex;

    Coroutine moveRoutine;

    void Awake() {

        // The loop index is both the button index and the colony id, so arrColonyButtons needs at
        // least 120 entries.
        for (int i = 0; i < 120; i++) {
            arrColonyButtons[i].Init(i, ColonyPopupView);
        }

        //닫기 버튼
        closeBtn.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(5);
            this.Close();
                    }));
        //식민지 버튼 정보 갱신
        for (int i = 0; i < 120; i++) {

            if (moveRoutine != null) {
                StopCoroutine(this.moveRoutine);
                moveRoutine = null;
            }

            int id = i;
            // Every cleared colony adds to the clear count, but only reward_kinds 0 adds to the
            // crystal total. For example, cleared colonies with crystal rewards 100 and 250 plus
            // one unit reward give colonyReward 350 and colonyClear 3.
            if (DataManager.Instance.GetColonyInfo(id).colony_clear_state == 1) {
                ColonyData data = DataManager.Instance.GetColonyData(id);
                if (data.reward_kinds == 0) {
                    colonyReward += data.reward_value;
                }
                colonyClear += 1;
            }
        }
        colonyTabIndex = 0;
        // The format groups thousands and still prints a single 0 for zero, so 1234567 shows as
        // "1,234,567".
        crystalLabel.text = string.Format("{0:###,##0}", colonyReward);
        clearCountLabel.text = colonyClear.ToString();

        #region colonyInfo
        colonyInfo.closeBtn.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(5);
            colonyInfo.Hide();
        }));
        colonyInfo.startBtn.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(2);
            colonyInfo.Hide();
            // Uses selectedColonyId, which ColonyInfoView set to the id of the colony last tapped.
            EventManager.Instance.onStartGame(GameLauncher.eGameMode.COLONY, selectedColonyId);
        }));
        // Assigning with = replaces any handler already set on onColonyButtonStateChange instead
        // of adding to it.
        EventManager.Instance.onColonyButtonStateChange = ColonyStateChange;
        #endregion

        colonyChangeBtn.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(2);
            // Each press flips colonyTabIndex between 0 and 1, swaps which of colonyTab[0] and
            // colonyTab[1] is active, and changes the button sprite to match.
            if (colonyTabIndex == 0) {
                colonyTabIndex = 1;
                colonyChangeBtn.normalSprite = "UI_Colony1";
                colonyTab[0].SetActive(false);
                colonyTab[1].SetActive(true);
            }
            else {
                colonyTabIndex = 0;
                colonyChangeBtn.normalSprite = "UI_Colony2";
                colonyTab[1].SetActive(false);
                colonyTab[0].SetActive(true);
            }
        }));

        PlayAnimation("UI_ColonyPOP");
    }

    void ColonyPopupView(Vector3 position, int id) {

        // A move starts only when none is running. ColonyInfoView runs on every tap, so a quick
        // second tap updates the popup while the panel keeps heading for the first target.
        if (moveRoutine == null) {
            moveRoutine = StartCoroutine(moveImpl(position));
        }
        ColonyInfoView(id);
    }

    IEnumerator moveImpl(Vector3 position) {
        // The panel moves opposite to the button while the clip offset follows the button, with a
        // 50 unit vertical shift. A button at (200, 100) gives a panel target of (-200, -150) and
        // a clip offset of (200, 150).
        Vector3 targetPosition = new Vector3(-position.x, -position.y - 50, 0);
        Vector2 targetClipOffset = new Vector2(position.x, position.y + 50);
        Vector3 positionVector = targetPosition - colonyScrollViewPanel.transform.localPosition;
        Vector2 offsetVector = targetClipOffset - colonyScrollViewPanel.clipOffset;

        float elapsed = 0;
        while (true) {
            // Each frame adds 6 × deltaTime of the starting distance, which covers about 96% of it
            // in 0.16 s. The loop then snaps both values exactly to the target.
            colonyScrollViewPanel.transform.localPosition += positionVector * Time.deltaTime * 6f;
            colonyScrollViewPanel.clipOffset += offsetVector * Time.deltaTime * 6f;
            elapsed += Time.deltaTime;
            if (elapsed > .16f) {
                colonyScrollViewPanel.transform.localPosition = targetPosition;
                colonyScrollViewPanel.clipOffset = targetClipOffset;
                break;
            }
            yield return null;
        }

        // Clearing moveRoutine lets the next tap start a new move.
        StopCoroutine(this.moveRoutine);
        moveRoutine = null;

    }

    void ColonyInfoView(int id) {

        colonyInfo.Show();
        selectedColonyId = id;
        int clearState = DataManager.Instance.GetColonyInfo(id).colony_clear_state;
        ColonyData data = DataManager.Instance.GetColonyData(id);
        // reward_kinds 0 shows the crystal tab. Kind 1 reads reward_value as a unit id for the
        // sprite and name. Any other kind reads reward_value as an index into the SkillData list.
        if (data.reward_kinds == 0) {
            colonyInfo.arrTab[0].SetActive(true);
            colonyInfo.arrTab[1].SetActive(false);
            colonyInfo.crystalLabel.text = data.reward_value.ToString();
            colonyInfo.crystalTabel.Reposition();
        }
        else {
            colonyInfo.arrTab[0].SetActive(false);
            colonyInfo.arrTab[1].SetActive(true);

            //skill,character
            if (data.reward_kinds == 1) {
                colonyInfo.skillSprite.gameObject.SetActive(false);
                colonyInfo.characterSprite.gameObject.SetActive(true);
                colonyInfo.characterSprite.spriteName = DataManager.Instance.GetUnitData(data.reward_value).res_name;
                colonyInfo.otherLabel.text = DataManager.Instance.GetUnitData(data.reward_value).name;
            }
            else {
                colonyInfo.characterSprite.gameObject.SetActive(false);
                colonyInfo.skillSprite.gameObject.SetActive(true);
                colonyInfo.skillSprite.spriteName = DataManager.Instance.GetDataList<SkillData>()[data.reward_value].res_name;
                colonyInfo.otherLabel.text = DataManager.Instance.GetDataList<SkillData>()[data.reward_value].name;
            }
        }

        // For a cleared colony (state 1) the start button is hidden and the info block drops 30
        // units.
        if (clearState == 1) {
            colonyInfo.startBtn.gameObject.SetActive(false);
            colonyInfo.colonyInfoObject.transform.localPosition = Vector3.down * 30;
        }
        else {
            colonyInfo.startBtn.gameObject.SetActive(true);
            colonyInfo.colonyInfoObject.transform.localPosition = Vector3.zero;
        }
        colonyInfo.PlayPop();
    }

    /// <summary>
    /// Updates the totals incrementally instead of recounting, so each call adds this colony's
    /// reward and one clear.
    /// </summary>
    public void ColonyStateChange(int id) {
        ColonyData data = DataManager.Instance.GetColonyData(id);
        if (data.reward_kinds == 0) {
            colonyReward += data.reward_value;
        }
        colonyClear += 1;
        crystalLabel.text = string.Format("{0:###,##0}", colonyReward);
        clearCountLabel.text = colonyClear.ToString();

        arrColonyButtons[id].StateChange();
    }
}
