/// <summary>
/// Plain data row giving the increase amount for one level of a price table.
/// </summary>
public class UpgradeFormulaData {

	public int id;
    public int upgrade_price_table;
    public int level;
    public int increase_amount;
}
