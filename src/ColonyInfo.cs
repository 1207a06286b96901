/*
 * Stores a colony's saved number and clear state, where DataManager treats state 1 as cleared.
 */
using UnityEngine;

public class ColonyInfo
{
    public int id;
    public int colony_number;
    public int colony_clear_state;

    public ColonyInfo(int id, int colonyNumber, int colonyClearState)
    {
        this.id = id;
        this.colony_number = colonyNumber;
        this.colony_clear_state = colonyClearState;
    } // end constructor
} // end class
