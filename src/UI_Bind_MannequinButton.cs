/*
 * Button for building one unit type. Its four jewel costs (brown, blue, gray, green) are cut by
 * skill 21's percentage. Init computes the costs, fills only the cost slots for nonzero jewels,
 * notes which slot holds the unit's theme jewel, decides whether the unit is unlocked, and dims
 * the icon against the starting jewels. Event handlers reset costs, lower the theme cost, and
 * re-dim the icon; AddCost and MinusCost change only the theme jewel's cost.
 */
using UnityEngine;
using Firebase.Analytics;

public class UI_Bind_MannequinButton : MonoBehaviour {

    public int id;
    UnitData data;
    public UISprite unitSprite;
    public GameObject[] arrCostObject;
    public UISprite[] arrJewelSprite;
    public UILabel[] arrCostLabel;
    string[] spriteName;

    public float[] arrCost;

    public GameObject dimObject;
    bool isUnlocked;
    public GameObject lockObject; //popUi 안에 있지 않으면 검사 제대로안됨
    int themeIndex;

    void Awake() {
        EventManager.Instance.onResetCost += ResetCost;
        EventManager.Instance.onMinusCost += MinusCost;
    }

    public void Init(UnitData data) {
        this.data = data;
        this.id = data.id;
        unitSprite.spriteName = data.res_name;
        dimObject.SetActive(false);

        // A skill 21 value of 10 gives a rate of 0.9, so a brown cost of 50 becomes 45.
        float costDownRate = 1f - DataManager.Instance.GetSkillCalculateValueByInt(21) / 100f;

        arrCost = new float[] { data.cost_brown * costDownRate, data.cost_blue * costDownRate,
            data.cost_gray * costDownRate, data.cost_green * costDownRate
        };
        spriteName = new string[] { "brown_jewel", "blue_jewel", "gray_jewel", "green_jewel" };
        // index counts only the shown slots. Costs [30, 0, 20, 0] fill slot 0 with brown and slot
        // 1 with gray, and theme 2 gives themeIndex 1.
        int index = 0;
        for (int i = 0; i < 4; i++) {
            if (arrCost[i] != 0) {
                arrCostObject[index].SetActive(true);
                arrJewelSprite[index].spriteName = spriteName[i];
                // Labels round up, so 44.1 shows as "45".
                arrCostLabel[index].text = string.Format("{0:0}", Mathf.Ceil(arrCost[i]));
                if (i == data.theme) {
                    themeIndex = index;
                }
                index++;
            }
        }

        //식민지 잠금해제 여부
        if (lockObject != null) {
            if (DataManager.Instance.GetColonyClearByUnit(id)) {
                isUnlocked = true;
                lockObject.SetActive(false);
            }
        }
        else {
            isUnlocked = true;
        }

        // Each of the four jewel types starts at the same amount, taken from skill 19.
        float startJewels = DataManager.Instance.GetSkillCalculateValueByFloat(19);
        RefreshMannequinIcon(new float[] { startJewels, startJewels, startJewels, startJewels });
        // Registered in Init, after arrCost exists, because RefreshMannequinIcon reads it.
        EventManager.Instance.onMannequinCost += RefreshMannequinIcon;
    }

    public bool BuildableMannequin() {
        float[] jewels = EventManager.Instance.onGetIngameJewel();
        // Buildable only when each cost is no more than the held jewels of the same type, in the
        // order brown, blue, gray, green.
        if (arrCost[0] <= jewels[0] && arrCost[1] <= jewels[1] && arrCost[2] <= jewels[2] && arrCost[3] <= jewels[3]) {
            return true;
        }
        else {
            return false;
        }
    }

    public float[] ReturnCost() {
        // Returns the array the button itself uses, so changes made by the caller change this
        // button's costs.
        return arrCost;
    }

    public void ResetCost() {
        float costDownRate = 1f - DataManager.Instance.GetSkillCalculateValueByInt(21) / 100f;

        // Rebuilds from base costs and drops any AddCost or MinusCost changes; the labels are not
        // rewritten here.
        arrCost = new float[] { data.cost_brown * costDownRate, data.cost_blue * costDownRate,
            data.cost_gray * costDownRate, data.cost_green * costDownRate
        };
    }

    public void AddCost() {
        float costDownRate = 1f - DataManager.Instance.GetSkillCalculateValueByInt(21) / 100f;
        // data.theme indexes arrCost directly, so it is taken as 0–3. At a rate of 0.9 the theme
        // cost grows by 9.
        arrCost[data.theme] += 10 * costDownRate;
        arrCostLabel[themeIndex].text = string.Format("{0:0}", Mathf.Ceil(arrCost[data.theme]));
    }

    public void MinusCost(int id) {
        // The event reaches every button, but only the one with the matching id changes.
        if (id == this.id) {
            float costDownRate = 1f - DataManager.Instance.GetSkillCalculateValueByInt(21) / 100f;
            arrCost[data.theme] -= 10 * costDownRate;
            arrCostLabel[themeIndex].text = string.Format("{0:0}", Mathf.Ceil(arrCost[data.theme]));
        }
    }

    public void RefreshMannequinIcon(float[] jewels) {
        // A locked button keeps its current dim state.
        if (isUnlocked) {
        if (arrCost[0] <= jewels[0] && arrCost[1] <= jewels[1] && arrCost[2] <= jewels[2] && arrCost[3] <= jewels[3]) {
            dimObject.SetActive(false);
        }
        else {
            dimObject.SetActive(true);
        }
        }
    }
}
