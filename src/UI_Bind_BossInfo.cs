/*
 * Fills a boss info popup from the unit data for an id, lets the player cycle through three
 * difficulties, and on start spawns the boss and begins the game at the chosen difficulty. Init
 * sets the sprites and theme icon and resets the difficulty through DifficultyChange. It then
 * registers click handlers that share the difficulty field and the captured unitData and id.
 */
using UnityEngine;

public class UI_Bind_BossInfo : UI_Base
{
    public UIButton closeBtn;
    public UISprite bossSprite;
    public UIButton startBtn;
    public UIButton prevBtn;
    public UIButton nextBtn;
    public UILabel difficultyLabel;
    /// <summary>
    /// Kept within 0–2: the prev and next handlers wrap it, and DifficultyChange overwrites it.
    /// </summary>
    public int difficulty = 0;
    public UILabel bossName;
    public UILabel diamondRewardLabel;
    public UILabel itemPercentLabel;
    public UITable rewardTable;
    public UISprite themeIcon;
    public void Init(int id)
    {
        UnitData unitData = DataManager.Instance.GetUnitData(id);
        bossSprite.spriteName = unitData.res_name;
        bossName.text = unitData.name;

        // Themes 0, 1 and 2 each get their own icon; any other value, including a negative one,
        // shows the forest icon.
        switch (unitData.theme)
        {
            case 0:
                themeIcon.spriteName = "UI_Type_Town";
                break;
            case 1:
                themeIcon.spriteName = "UI_Type_Sea";
                break;
            case 2:
                themeIcon.spriteName = "UI_Type_MiddleAges";
                break;
            default:
                themeIcon.spriteName = "UI_Type_Forest";
                break;
        }

        difficulty = 0;
        DifficultyChange(0);

        prevBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);

            difficulty--;

            // Wraps downwards, so repeated prev presses cycle 0→2→1→0.
            if (difficulty < 0)
            {
                difficulty = 2;
            }

            DifficultyChange(difficulty);
        }));

        nextBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);

            difficulty++;

            // Wraps upwards, so 2 goes back to 0.
            if (difficulty > 2)
            {
                difficulty = 0;
            }

            DifficultyChange(difficulty);
        }));

        startBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);
            // The battle resource index is the unit id minus 200, so id 203 loads Boss index 3.
            // The boss is initialised and passed to onSetBoss before onStartGame is called.
            BossObject boss = GameObject.Instantiate(ResourceManager.Instance.GetBattleResource("Boss", id - 200)).GetComponent<BossObject>();
            boss.InitBoss(unitData, difficulty);
            EventManager.Instance.onSetBoss(boss);
            EventManager.Instance.onStartGame(GameLauncher.eGameMode.SYNEVAN, difficulty);
        }));

        closeBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(5);
            Close();
        }));

        PlayPop();
    }

    /// <summary>
    /// SynevanData is indexed by difficulty, so it needs at least three rows. Reposition lays the
    /// table out again after the label text changes.
    /// </summary>
    public void DifficultyChange(int difficulty)
    {
        this.difficulty = difficulty;

        // Only 0, 1 and 2 set the label; any other value leaves its previous text in place.
        switch (difficulty)
        {
            case 0:
                difficultyLabel.text = "쉬움";
                break;
            case 1:
                difficultyLabel.text = "보통";
                break;
            case 2:
                difficultyLabel.text = "어려움";
                break;
        }

        diamondRewardLabel.text = string.Format(" x{0}", DataManager.Instance.GetDataList<SynevanData>() [difficulty].reward_diamond);
        itemPercentLabel.text = string.Format("{0}%", DataManager.Instance.GetDataList<SynevanData>()[difficulty].reward_item_gain_persentage);
        rewardTable.Reposition();
    }
}
