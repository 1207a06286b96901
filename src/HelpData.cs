/// <summary>
/// Holds fields only: an id, two names and a total index.
/// </summary>
public class HelpData {
    public int id;
    public string top_name;
    public string res_name;
    public int total_index;
}
