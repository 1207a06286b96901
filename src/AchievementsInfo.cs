/*
 * Holds a player's progress record for one achievement group: the tier index reached and the
 * accumulated value, each set by the constructor.
 */
using UnityEngine;

public class AchievementsInfo
{
    public int id;
    public int achievements_group_id;
    public int achieved_index;
    public int achievements_value;

    public AchievementsInfo (int id, int groupId, int achievedIndex, int achievementsValue)
    {
        this.id = id;
        this.achievements_group_id = groupId;
        this.achieved_index = achievedIndex;
        this.achievements_value = achievementsValue;
    } // end constructor
} // end class
