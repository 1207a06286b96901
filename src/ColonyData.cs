/// <summary>
/// Plain data row for a colony's recommended stage level and timed reward.
/// </summary>
public class ColonyData {
    public int id;
    public int colony_number;
    public int recommended_stage_level;
    public int reward_kinds;
    public int reward_time_seconds;
    public int reward_value;
}
