/// <summary>
/// Holds fields only for one unit: id, names, theme, hp, attack, range, speeds, spawn time and four
/// int costs.
/// </summary>
public class UnitData {
    public int id;
    public string name;
    public string res_name;
    public int theme;
    public int hp;
    public int attack_damage;
    public float range;
    public float attack_speed;
    public float move_speed;
    public float spawn_time;
    public int cost_brown;
    public int cost_blue;
    public int cost_gray;
    public int cost_green;
}
