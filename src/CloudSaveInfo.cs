/// <summary>
/// Groups five player-state JSON strings into one cloud-save object.
/// </summary>
public class CloudSaveInfo
{
    public string achievements_info;
    public string colony_info;
    public string item_info;
    public string upgrade_info;
    public string user_info;
}
