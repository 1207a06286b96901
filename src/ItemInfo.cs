/*
 * Stores an item's saved level, amount and new flag; the constructor leaves item_new at 0.
 */
using UnityEngine;

public class ItemInfo
{
    public int id;
    public int item_level;
    public int item_amount;
    public int item_new;
    public ItemInfo(int id, int itemLevel, int itemAmount)
    {
        this.id = id;
        this.item_level = itemLevel;
        this.item_amount = itemAmount;
    } // end constructor
} // end class
