/// <summary>
/// Holds fields only: ids, name and goal texts, a resource name, and goal and reward numbers.
/// </summary>
public class AchievementsData {
    public int id;
    public int achievement_group_id;
    public string name;
    public string goal;
    public string res_name;
    public int goal_value;
    public int reward_kinds;
    public int reward_value;
}
