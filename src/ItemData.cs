/// <summary>
/// Holds fields only: id, names, description, theme and an increment value.
/// </summary>
public class ItemData {
    public int id;
    public string name;
    public string res_name;
    public string object_res_name;
    public string description;
    public int item_theme;
    public float increment_value;
}
