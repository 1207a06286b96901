/// <summary>
/// Holds fields only: id, names, description, type, coin cost and ability.
/// </summary>
public class SkillData {
    public int id;
    public string name;
    public string res_name;
    public string description;
    public int skill_type;
    public int cost_coin;
    public float ability;
}
