/*
 * Stores an upgrade's saved level and cost; DataManager scales the level by data increment values.
 */
using UnityEngine;

public class UpgradeInfo
{
    public int id;
    public int upgrade_level;
    public int upgrade_cost;
    public UpgradeInfo (int id, int level, int cost)
    {
        this.id = id;
        this.upgrade_level = level;
        this.upgrade_cost = cost;
    } // end constructor
} // end class
