/// <summary>
/// Holds fields only: an id and a stage level, followed by sixteen int unit fields, four each for
/// village, sea, castle and forest.
/// </summary>
public class StageData {
    public int id;
    public int stage_level;
    public int village_unit_00;
    public int village_unit_01;
    public int village_unit_02;
    public int village_unit_03;
    public int sea_unit_00;
    public int sea_unit_01;
    public int sea_unit_02;
    public int sea_unit_03;
    public int castle_unit_00;
    public int castle_unit_01;
    public int castle_unit_02;
    public int castle_unit_03;
    public int forest_unit_00;
    public int forest_unit_01;
    public int forest_unit_02;
    public int forest_unit_03;
}
