/// <summary>
/// Holds fields only, pairing an id and a stage level with a reward amount.
/// </summary>
public class StageRewardData {
    public int id;
    public int stage_level;
    public int reward_amount;
}
