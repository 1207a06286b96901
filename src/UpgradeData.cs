/*
 * Holds one upgrade definition; the constructor fills its id, tab grouping, name, base crystal
 * price and per-level increment.
 */
using UnityEngine;

public class UpgradeData {

    /// <summary>
    /// Fields not set here, such as max_level, upgrade_price_table and value_string_format, stay at
    /// 0 or null.
    /// </summary>
    public UpgradeData(int id, int tabGroup, int tabGroupId, string contentsName, int price, float value)
    {
        this.id = id;
        tab_group = tabGroup;
        tab_group_id = tabGroupId;
        contents_name = contentsName;
        base_price_crystal = price;
        increment_value = value;
    }

    public int id;
    public int tab_group;
    public int tab_group_id;
    public int upgrade_price_table;
    public string contents_name;
    public int max_level;
    public float increment_value;
    public int base_price_crystal;
    public string value_string_format;
}
