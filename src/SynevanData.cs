/// <summary>
/// Plain data row pairing a difficulty with diamond and item-gain rewards.
/// </summary>
public class SynevanData {

	public int id;
    public int difficulty;
    public int reward_diamond;
    public int reward_item_gain_persentage;
}
