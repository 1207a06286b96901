/*
 * Binds one achievement row to its current tier: progress from DataManager's achieveInfoList, a
 * reward that may scale with the best stage, and a lock overlay. Init wires the claim button,
 * which pays the shown reward, logs an analytics event and advances the group's achieved_index. It
 * then rebinds the row to the next tier, saves, and shows a result popup. A hidden lock doubles as
 * the claim condition.
 */
using UnityEngine;
using static AchievementsInfo;
using Firebase.Analytics;

public class UI_Bind_AchievementList : UI_Base
{
    public UISprite trophySprite;

    public UILabel achieveName;
    public UILabel achieveDiscription;
    public UILabel achieveProgress;

    public UISprite rewardSprite;
    public UILabel rewardValue;

    public UISlider achieveProgressSlider;

    public UIButton achieveRewardButton;

    public GameObject lockObject;

    public AchievementsData data;

    public UISprite BgSprite;

    /// <summary>
    /// The reward as computed by the last RefreshList, so a claim pays exactly the amount shown.
    /// </summary>
    int reward;

    /// <summary>
    /// Binds one achievement row. A goal_value of 0 gives infinity or NaN progress, and only
    /// infinity ends up unlocked. Init binds the first tier, a claim the next.
    /// </summary>
    public void RefreshList(AchievementsData achieveData)
    {
        data = achieveData;

        trophySprite.spriteName = data.res_name;
        achieveName.text = data.name;
        achieveDiscription.text = data.goal;

        float dataInfoValue = DataManager.Instance.achieveInfoList[data.achievement_group_id].achievements_value;
        float dataValue = data.goal_value;

        achieveProgress.text = string.Format("{0}/{1}", dataInfoValue, dataValue);

        // Example: 30 of 50 gives 0.6 and keeps the lock; 60 of 50 gives 1.2, which is clamped to
        // 1 and hides the lock.
        float sliderValue = dataInfoValue / dataValue;

        if (sliderValue >= 1)
        {
            sliderValue = 1;
            lockObject.SetActive(false);
        }
        else
        {
            lockObject.SetActive(true);
        }

        achieveProgressSlider.value = sliderValue;

        if (data.reward_kinds == 0)
        {
            rewardSprite.spriteName = "UI_Graphic_Resource_Gems";
        }
        else if (data.reward_kinds == 1)
        {
            rewardSprite.spriteName = "UI_Graphic_Resource_Diamond";
        }

        reward = data.reward_value;
        // -1 means the reward follows the best stage. Stage 0 gives 10, stages 1 to 100 use that
        // stage's StageRewardData amount, and stage 150 gives 7000 + 50 × 200 = 17000. The result
        // is then doubled, so stage 150 gives 34000.
        if(reward == -1)
        {
            var stageRewardDatas = DataManager.Instance.GetDataList<StageRewardData>();
            var bestStage = DataManager.Instance.userInfo.best_stage;

            if (bestStage == 0)
                reward = 10;
            else if (bestStage <= 100)
                reward = stageRewardDatas.Find(x => x.stage_level == bestStage).reward_amount;
            else
                reward = 7000 + (bestStage - 100) * 200;

            reward *= 2;
            if (reward > 99999999)
                reward = 99999999;
        }

        // Rewards of 10000 and up are shown in units of 만 (ten thousand): 34000 shows as "3.4만",
        // and 150000 shows as "15만" by integer division.
        if (reward >= 10000)
        {
            if (reward < 100000)
                rewardValue.text = string.Format("{0:#.#}만", reward / 10000f);
            else
                rewardValue.text = string.Format("{0}만", reward / 10000);
        }
        else
        {
            rewardValue.text = reward.ToString();
        }

        // When achieved_index equals the group's tier count, every tier has been claimed; the lock
        // returns and the row reads Complete, which also blocks further claims.
        if (DataManager.Instance.achieveInfoList[data.achievement_group_id].achieved_index == DataManager.Instance.GetDataList<AchievementsData>().FindAll(x => x.achievement_group_id == data.achievement_group_id).Count)
        {
            lockObject.SetActive(true);
            rewardValue.text = "-";
            achieveProgress.text = "Complete";
        }
    }

    public void Init(AchievementsData achieveData)
    {
        RefreshList(achieveData);

        achieveRewardButton.onClick.Add(new EventDelegate(delegate ()
        {
            // Only a row whose lock is hidden pays out, meaning progress has reached the goal and
            // tiers remain.
            if (lockObject.activeSelf == false)
            {
                if (data.reward_kinds == 0)
                {
                    DataManager.Instance.userInfo.crystal_amount += reward; // 크리스탈
                }
                else if (data.reward_kinds == 1)
                {
                    DataManager.Instance.userInfo.diamond_amount += reward; // 다이아
                }

                // Groups below 8 log as regular achievements and the rest as daily ones; the
                // logged index is the one before the increment.
                if (data.achievement_group_id < 8)
                {
                    FirebaseAnalytics.LogEvent("EVENT_ACHIEVEMENT_CLEAR", string.Format("achievement_{0}", data.achievement_group_id), DataManager.Instance.achieveInfoList[data.achievement_group_id].achieved_index);
                    if (data.achievement_group_id == 0)
                    {
                        FirebaseAnalytics.LogEvent("EVENT_READ_HELP");
                    }
                }
                else
                {
                    FirebaseAnalytics.LogEvent("EVENT_DAILY_ACHIEVEMENT_CLEAR", string.Format("achievement_{0}", data.achievement_group_id), DataManager.Instance.achieveInfoList[data.achievement_group_id].achieved_index);
                }

                // Advancing first makes GetCurrentAchievementData return the next tier.
                // RefreshList then swaps data and reward, so the next click pays that tier.
                DataManager.Instance.achieveInfoList[data.achievement_group_id].achieved_index++;

                AchievementsData nextAchievementData = DataManager.Instance.GetCurrentAchievementData(data.achievement_group_id);

                EventManager.Instance.onPlaySound(21); // 사운드 효과주기

                EventManager.Instance.onRefreshGoods(); // 재화 갱신

                RefreshList(nextAchievementData);
                DataManager.Instance.SaveInfo();

                EventManager.Instance.onRefreshMark(); // 새로운 업적이 도착했으니 마크를 보여주세요~

                var popup = Instantiate(ResourceManager.Instance.GetUIResource("Achievements/UI_Popup_AchieveResult")).GetComponent<UI_Popup_BasicPop>();

                popup.SetUIParent(transform.parent.parent.parent);

                popup.closeBtn.onClick.Add(new EventDelegate(delegate ()
                {
                    EventManager.Instance.onPlaySound(5); // 사운드 효과주기
                    popup.Close();
                }));
            }
        }));
    }
}
