/*
 * A jewel purchase button whose cost label tracks affordability. It subscribes to onJewelCostCheck
 * in Awake and unsubscribes in OnDestroy. Init sets the starting cost and resets level and amount.
 * LevelUp adds one level and 5 jewels, then raises the cost.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Bind_JewelButton : MonoBehaviour {

    //가격, 보석 종류, 누른 횟수
    // 보석 레벨, 보석 갯수
    public float cost;
    public int jewelType;

    public int level; //누르면(LevelUp) level UP
    public int amount; //누르면(LevelUp) 보석갯수 + 5

    public UILabel costLabel;
    public UILabel levelLabel;
    public UILabel amountLabel;

    public UIButton button;

    void Awake() {
        EventManager.Instance.onJewelCostCheck += CostCheck;
    }

    void OnDestroy() {
        EventManager.Instance.onJewelCostCheck -= CostCheck;
    }

    public void Init(float cost, int jewelType) {

        this.cost = cost;
        this.jewelType = jewelType;

        // "{0:#}" rounds to a whole number and prints nothing for 0.
        costLabel.text = string.Format("{0:#}", cost);
        levelLabel.text = "Lv.0";
        amountLabel.text = "0";

        level = 0;
        amount = 0;
    }

    public void LevelUp() {
        level += 1;
        amount += 5;

        levelLabel.text = string.Format("Lv.{0}", level);
        amountLabel.text = amount.ToString();

        // The cost rises by 100 minus skill 21's percentage, so a skill value of 20 raises it by
        // 80.
        cost += 100 * (1f - DataManager.Instance.GetSkillCalculateValueByFloat(21) / 100f);
        Debug.Log(cost);

        costLabel.text = string.Format("{0:#}", cost);
    }

    public void CostCheck(float coin) {
        if (cost > coin) {
            // NGUI color tags show the cost in grey when it exceeds the coins and in white
            // otherwise.
            costLabel.text = string.Format("[666666]{0:#}", cost);
        }
        else {
            costLabel.text = string.Format("[FFFFFF]{0:#}", cost);
        }
    }
}
