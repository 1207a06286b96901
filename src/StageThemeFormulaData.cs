/// <summary>
/// Plain data row linking a stage level to a multiple and theme quantity.
/// </summary>
public class StageThemeFormulaData {

    public int id;
    public int stage_level;
    public int multiple;
    public int theme_quantity;
}
