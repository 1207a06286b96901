using UnityEngine;

/// <summary>
/// Player profile saved to user_info.json and inside cloud saves.
/// </summary>
public class UserInfo
{
    public int id;
    public int best_stage;
    public int crystal_amount;
    public int diamond_amount;
    public int daily_boss_kill_count;

    public int equip_skill_1;
    public int equip_skill_2;
    public int equip_skill_3;
    public int equip_skill_4;

    public int colony_reward_minutePerCrystal;
    public string last_save_time;
    /// <summary>
    /// Calendar day as year, two-digit month and two-digit day joined (e.g. 20240305). DailyCheck
    /// compares against it.
    /// </summary>
    public int daily_checker;

    public UserInfo(int crystal, int diamond, int best)
    {
        this.crystal_amount = crystal;
        this.diamond_amount = diamond;
        this.best_stage = best;

        equip_skill_1 = 0;
        equip_skill_2 = 1;
        equip_skill_3 = 2;
        equip_skill_4 = 3;
    } // end constructor
}
