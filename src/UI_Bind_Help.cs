/*
 * Shows a paged help screen. Init loads HelpData for the id, shows page 1 and wires the prev, next
 * and close buttons. TabChange switches to a 1-based page and shows the sprite res_name plus (page
 * − 1).
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Bind_Help : UI_Base {
    public UIButton closeBtn;
    public UILabel helpLabel;

    //HelpData 받아와야 할 변수
    public int helpId;
    public int maxIndex;
    public int index;

    //index 변수
    public UILabel indexLabel;
    public UIButton prevBtn;
    public UIButton nextBtn;
    public UISprite helpSprite;
    public string spriteName;

    public void Init(int id) {
        helpId = id;
        HelpData data = DataManager.Instance.getHelpData(id);
        maxIndex = data.total_index;
        index = 1;

        //라벨 설정하기
        helpLabel.text = data.top_name;
        indexLabel.text = "1";
        prevBtn.gameObject.SetActive(false);
        spriteName = data.res_name;
        // Page n uses sprite suffix n − 1, so page 1 shows res_name + "0".
        helpSprite.spriteName = spriteName + "0";
        if (maxIndex == 1) {
            nextBtn.gameObject.SetActive(false);
        }

        prevBtn.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(2);
            // Reads the field index when clicked, so prev and next step from whatever page
            // TabChange last set.
            TabChange(index - 1);
        }));
        nextBtn.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(2);
            TabChange(index + 1);
        }));
        closeBtn.onClick.Add(new EventDelegate(delegate () {
            EventManager.Instance.onPlaySound(5);
            Close();
        }));
    }

    public void TabChange(int index) {
        this.index = index;
        indexLabel.text = index.ToString();
        helpSprite.spriteName = spriteName + (index - 1).ToString();

        // Reaching the sprite "InGame9" raises achievement 0 by 1 only while its value is 0, then
        // refreshes the marks and saves.
        if (helpSprite.spriteName == "InGame9" && DataManager.Instance.achieveInfoList[0].achievements_value == 0) {
            DataManager.Instance.PlusAchievementInfoValue(0, 1);
            EventManager.Instance.onRefreshMark();

            DataManager.Instance.SaveInfo();
        }
        // With maxIndex 3, page 1 hides prev, page 3 hides next, and page 2 shows both.
        if (index == 1) {
            prevBtn.gameObject.SetActive(false);
        }
        else {
            prevBtn.gameObject.SetActive(true);
        }

        if (index == maxIndex) {
            nextBtn.gameObject.SetActive(false);
        }
        else {
            nextBtn.gameObject.SetActive(true);
        }
    }
}
