/*
 * Runs a castle-defense session from the lobby, through a match, and back to the lobby. Awake and
 * Start wire the scene's buttons and register this component's methods as EventManager delegates,
 * which other components call to read coins and jewels, hand over a boss or report that a side has
 * fallen. Init starts a match in NORMAL, COLONY or SYNEVAN mode and resets resources, enemy caps
 * and coroutines. While isPlayingGame is true, Update runs the spawn ticks, camera dragging,
 * mannequin placement and skill casting. EndGame picks a clear or fail popup by mode and by the
 * name of the fallen object, and those popups grant rewards, save through DataManager and return
 * through ShowLobby. Coin and the four jewel counts live here and reach other UI through
 * RefreshIngameGoods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using Firebase.Analytics;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Expects a SkillSelector on the same GameObject and child objects named InCastle (holding
/// mannequin_field) and OutCastle (holding UnitField), which SpawnAllyUnit and SetBoss look up by
/// name at run time.
/// </summary>
public class GameLauncher : MonoBehaviour
{
    /// <summary>
    /// Selects which rules Init, EndGame and Update apply. SYNEVAN is the mode in which no enemy
    /// spawn list is built and the opponent in arrObject[1] is a boss instead of enemyCastle.
    /// </summary>
    public enum eGameMode
    {
        /// <summary>
        /// NONE is -1, so NORMAL, COLONY and SYNEVAN take the values 0, 1 and 2.
        /// </summary>
        NONE = -1,
        NORMAL,
        COLONY,
        SYNEVAN
    }
    /// <summary>
    /// Sign-in, cloud save and load, and Firebase setup all go through this object; Awake calls its
    /// Init before Start calls SignIn.
    /// </summary>
    public GPGSManager gpgs;
    /// <summary>
    /// The length of its arrAnim array bounds the random pick in LobbyAnimImpl.
    /// </summary>
    public LobbyAnimationSelecter lobbyAnimSelecter;
    /// <summary>
    /// Handle of the running LobbyAnimImpl loop; the coroutine sets it back to null itself when it
    /// leaves its loop.
    /// </summary>
    public Coroutine lobbyAnimRoutine;
    /// <summary>
    /// The main texture of this renderer's shared material is scrolled sideways every frame in
    /// Update, so every renderer sharing that material scrolls too.
    /// </summary>
    public Renderer cloud;
    /// <summary>
    /// Grows by 0.005 per second of scaled time, so the clouds drift slowly and stand still while
    /// timeScale is 0.
    /// </summary>
    float cloudOffset;

    // skillsorter
    public SkillSelector skillSelector;

    //current target
    public TastyCastleOtherObject[] arrObject;

    // target
    public TastyCastleOtherObject enemyCastle;
    /// <summary>
    /// -1 in NORMAL and COLONY, set from the boss's theme by SetBoss. The pause popup shows the
    /// matching theme icon, and the boss result popups read unit data id bossTheme + 200 for the
    /// boss name.
    /// </summary>
    int bossTheme;

    // turret
    public Turret turret;

    //Spawn Timer
    public float mySpawnTimer;

    //Game is Playing?
    public bool isPlayingGame;

    //Check what game mode
    public eGameMode gameMode;

    //Normal Stage Count
    int normalModeStageCount;

    //for caution endgame use once
    bool isGameEnded;

    //Normal Game Mob arsenal
    List<int> enemySpawnList;

    //Normal Game Theme 4ea
    int[] arrSpawnTheme;

    //Normal Game Mob spawn Routine
    Coroutine enemySpawnRoutine;

    //Currnt Mob count
    int enemyCount;

    //Current Colony Number
    int colonyNumber;

    // Stage use skill check
    bool isUseSkill;

    //Kill Count
    public int killCount;

    //Daily Checker by System
    TimeSpan timeDifference;

    //Boss Difficulty -> like BossModeStageCount
    int bossDifficulty;

    //Current Maximum enemy count
    int maxEnemyCount;

    //Check Spawn Time
    bool isAddEnemyFirst;
    /// <summary>
    /// With isAddEnemyFirst, marks which of the first three spawn ticks comes next. Init sets only
    /// the first flag, each tick in Update moves the true flag one step along, and after the third
    /// tick all three stay false.
    /// </summary>
    bool isAddEnemySecond;
    bool isAddEnemyThird;

    //reinforce Timer
    float reinforceTimer;

    //repair Timer
    float repairTimer;

    //down Timer
    float downTimer;

    //nuclear CoolTime Timer
    float nuclearTimer;

    // skill use position
    public GameObject[] skillUsePosition;

    
    // coin
    float coin;

    //JewelBox
    public float[] arrJewels;

    // Dictionary JewelBox -> adapted to mannequin
    Dictionary<int, int> dicJewelBox;

    // Goods Routine
    Coroutine goodsRoutine;

    // Lobby
    public UI_Lobby ui_Lobby;

    // Lobby Menu
    public UI_LobbyMenu ui_LobbyMenu;

    // Ingame
    public UI_InGame ui_Ingame;

    // Incastle
    public UI_InCastle ui_Incastle;

    // Outcastle
    public UI_OutCastle ui_Outcastle;

    //ColonyPopup cache
    GameObject colonyPopupObject;

    // Upgrade
    public UI_Popup_Upgrade ui_Upgrade;

    //RandomBox
    public UI_Popup_RandomBox ui_RandomBox;

    //ExitPopup
    UI_Popup_Exit ui_Exit;

    //check by is Time scale == 0
    bool isTimeScaleByZero;

    #region Keyboard

    //-
    bool isPrevPress;
    /// <summary>
    /// Seconds the minus button has been held. FixedUpdate resets it to 0 once the press ends and
    /// steps the stage down while it is above 1.
    /// </summary>
    float prevPressedTime;

    //+
    bool isNextPress;
    /// <summary>
    /// Seconds the plus button has been held, handled like the minus button's timer but stepping
    /// the stage up.
    /// </summary>
    float nextPressedTime;

    //StageText 
    bool isStagePress;
    /// <summary>
    /// Seconds the stage label has been held. Above 1 it opens the number pad, and the stage
    /// button's click handler reads it to ignore the release of such a hold.
    /// </summary>
    float stagePressedTime;

    // Current Stage Count
    int stageCount;

    //Check Menu Pop Up
    bool isMenuPop;

    //Loading Dimmed
    public GameObject loadingDim;

    #endregion

    //cache Tutorial for First Start
    bool isFirstStart;

    /// <summary>
    /// Index of the upgrade tab now shown. UpgradeListConnect resets it to 0 and
    /// UpgradeListTabChange hides this tab before it shows the next.
    /// </summary>
    int upgradeTabIndex;

    int selectSkillIndex;

    // check press skill icon
    bool isSkillPress;

    // check got the icon
    GameObject skillIconObject;

    // check Time scale
    bool isFast;


    #region OutCastle
    private Vector3 moveVector = new Vector3(0, -3.925f, 0);
    /// <summary>
    /// Viewport x of the pointer when a drag of the out-castle camera began.
    /// </summary>
    float outCastleCameraXPos;
    /// <summary>
    /// Camera x at the moment the drag began; the drag offset is added to it.
    /// </summary>
    float moveX;
    /// <summary>
    /// True from a press while the game is not paused until the release; Update moves the camera
    /// only while it is set.
    /// </summary>
    bool isCameraMove;
    #endregion

    #region InCastle
    /// <summary>
    /// Where the camera goes on entering the in-castle view. The view button refreshes it on each
    /// switch back out, and the minimap button changes its x.
    /// </summary>
    Vector3 inCastleCameraPosition;
    /// <summary>
    /// Orthographic size restored on entering the in-castle view. It is saved on leaving that view,
    /// so a zoom made inside is kept.
    /// </summary>
    float InCastleCameraSize;
    #endregion

    /// <summary>
    /// Camera position for the out-castle view. The drag code writes it, the view button saves and
    /// restores it, and RefreshIngameUI resets it to (20, 0, -10).
    /// </summary>
    Vector3 outCastleCameraPosition;

    //Switcher
    bool isInCastleView;

    // hp slider
    UISlider[] arrHpBar;

    // raycast
    RaycastHit hit;
    /// <summary>
    /// Result of the 2D raycast against layer 8 that picks placed build objects when the UI raycast
    /// finds nothing.
    /// </summary>
    RaycastHit2D hit2d;

    //layermask
    int layerMask = 1 << 8;

    //check skill station
    bool pressBtn;
    

    /// <summary>
    /// Pointer world position reused each frame to move the mannequin being placed.
    /// </summary>
    Vector3 maneVector;

    /// <summary>
    /// Local positions for ui_Incastle.cameraObject: isMiniMapPos selects rightPosition, and
    /// otherwise defaultPosition is used.
    /// </summary>
    Vector3 defaultPosition = new Vector3(7187f, -2433f, -1000f);
    Vector3 rightPosition = new Vector3(11992f, -2433f, -1000f);

    //warningsign vector
    Vector3 warningVector;

    #region Skill
    
    //skillposition
    public bool isPositionSkill;

    //skillset
    bool isSkillSet;
    /// <summary>
    /// Id and cost read from the skill button pressed last. An aimed skill keeps them until the
    /// release in Update spends the cost and casts.
    /// </summary>
    int usingSkillId;
    int usingSkillCost;
    /// <summary>
    /// Copied from the user's four equip_skill slots each time BindSkillButton runs; entry i feeds
    /// skill button i.
    /// </summary>
    int[] arrEquipSkill;
    #endregion

    #region Build
    /// <summary>
    /// Build object selected by the last press on layer 8, or null. Only ReturnBuildObject and the
    /// selection code in Update change it.
    /// </summary>
    GameObject selectBuildObject;
    /// <summary>
    /// Mannequin taken from the pool and following the pointer; it is placed and cleared on
    /// release.
    /// </summary>
    public BuildObject establishManequin;

    // check the tab
    int inCastleTabIndex;

    //check the Character tab
    int[] arrCharacterTabIndex;

    //For character by Stage
    Dictionary<int, int> dicUnitList;
    #endregion

    //Change Minimap position
    bool isMiniMap;
    /// <summary>
    /// True when the in-castle camera object sits at rightPosition; Init reapplies the choice at
    /// each NORMAL or COLONY start.
    /// </summary>
    bool isMiniMapPos;

    //reward crystal
    int rewardCrystal;
    /// <summary>
    /// Set while the number pad opened by a stage-label hold is pending; FixedUpdate reads its
    /// result and clears it.
    /// </summary>
    TouchScreenKeyboard androidKeyboard;
    /// <summary>
    /// Passed to TouchScreenKeyboard.Open as the pad's starting text.
    /// </summary>
    string text;

    /// <summary>
    /// For scene objects present at load, Awake runs before any Start, so the handlers assigned
    /// here are in place before other components' Start methods call them.
    /// </summary>
    void Awake()
    {
        // When a launcher instance has already been through Awake, DelegateInit is called before
        // the assignments below.
        if (EventManager.Instance.isLauncherAwoken)
            EventManager.Instance.DelegateInit();
        EventManager.Instance.isLauncherAwoken = true;

        // Must run before gpgs.SignIn in Start.
        gpgs.Init();
        skillSelector = GetComponent<SkillSelector>();
        // These assignments replace any earlier delegate instead of adding to it, so only this
        // instance answers them. onRefreshGoods in Start is the exception and is subscribed with
        // +=.
        EventManager.Instance.onEndGame = new EndGame(EndGame);
        EventManager.Instance.onChangeGameState = new ChangeGameState(ChangeGameState);
        EventManager.Instance.onGetStageCount = new GetStageCount(GetStageCount);

        #region Ingame
        // One count per jewel type. The getter lambda returns this same array, so callers see
        // later changes, and any write they make lands here.
        arrJewels = new float[4];
        EventManager.Instance.onGetIngameJewel = new GetIngameJewel(
            () => { return arrJewels; });
        EventManager.Instance.onRefreshIngameUpUI = new RefreshIngameUpUI(RefreshIngameGoods);
        // Bound to the Castle on arrObject[0], so that array slot must be filled in the inspector
        // before Awake runs.
        EventManager.Instance.onRepairCastle = new RepairCastle(arrObject[0].GetComponent<Castle>().RepairCastle);
        EventManager.Instance.onProbabilityGetGoods = new ProbabilityGetGoods(MineWorkerSkill);
        EventManager.Instance.onUseCoin = new UseCoin(useCoin);
        EventManager.Instance.onGetisPlaying = new GetIsPlayingGame(GetIsPlayGame);
        EventManager.Instance.onStartGame = new StartGame(Init);
        EventManager.Instance.onBySynevan = new IsBySynevanMode(isBySynevanMode);
        EventManager.Instance.onSetBoss = new SetBoss(SetBoss);
        EventManager.Instance.onReinforceAnim = new ReinforceAnimation(DisplayReinforceAnim);
        EventManager.Instance.onRepairAnim = new RepairAnimation(DisplayRepairAnim);
        EventManager.Instance.onDownAnim = new DownHealAnimation(DisplayDownAnim);
        EventManager.Instance.onIsCoolTime = new IsNuclearCoolTime(IsNuclear);
        EventManager.Instance.onReturnManneCost = new ReturnManneCost(ReturnMannequinCost);

        // These collections are allocated once here and cleared or refilled by Init for each
        // match.
        dicJewelBox = new Dictionary<int, int>();
        dicUnitList = new Dictionary<int, int>();
        enemySpawnList = new List<int>();
        arrSpawnTheme = new int[4];
        #endregion

        // Origin of the box cast in Update that turns the enemy warning on and off.
        warningVector = new Vector3(14f, 0f, 0f);
        // The daily check runs before RefreshMark so that the lobby markers reflect its result.
        DataManager.Instance.DailyCheck();
        RefreshMark();
        // Adds colony crystals every 60 seconds, starting a minute after Awake, in the lobby and
        // during matches alike. Invoke timing uses scaled time, so a timeScale of 0 holds it.
        InvokeRepeating("GetColonyCrystal", 60.0f, 60.0f);
        // Starts the idle lobby animation loop; Init's StopAllCoroutines ends it and ShowLobby
        // starts a new one.
        lobbyAnimRoutine = StartCoroutine(LobbyAnimImpl());
    }

    /// <summary>
    /// Starts a match. stage means the stage number for NORMAL, the colony number for COLONY and
    /// the boss difficulty for SYNEVAN. The stage button, the onStartGame delegate and the boss
    /// restart buttons all come here.
    /// </summary>
    public void Init(eGameMode gameMode, int stage)
    {
        // Keeps the x2 choice across matches and also undoes a timeScale of 0 left by a pause or
        // popup.
        if (isFast)
            Time.timeScale = 2f;
        else
            Time.timeScale = 1f;

        EventManager.Instance.onPlaySound(1);

        // Arms the three-step opening of the spawn ticks in Update. The nuclear timer starts at
        // 10, so IsNuclear is true from the first frame.
        isAddEnemyFirst = true;
        isAddEnemySecond = false;
        isAddEnemyThird = false;
        nuclearTimer = 10f;
        ui_Lobby.Hide();
        ui_Ingame.Show();

        this.gameMode = gameMode;

        isGameEnded = false;

        // The player's castle takes its value from skill calculation 0 at every start.
        arrObject[0].Init(DataManager.Instance.GetSkillCalculateValueByInt(0));
        if (gameMode == eGameMode.NORMAL)
        {
            // Enemy castle value grows by 50 per stage from 200: stage 1 gives 200, and stage 10
            // gives 200 + 50 * 9 = 650.
            arrObject[1] = enemyCastle;
            normalModeStageCount = stage;
            arrObject[1].Init(200 + 50 * (normalModeStageCount - 1));
        }
        else if (gameMode == eGameMode.COLONY)
        {
            arrObject[1] = enemyCastle;
            colonyNumber = stage;
            // A colony plays at its recommended stage level, which drives the castle value, the
            // enemy cap and the spawn list as in NORMAL.
            normalModeStageCount = DataManager.Instance.GetColonyData(stage).recommended_stage_level;
            arrObject[1].Init(200 + 50 * (normalModeStageCount - 1));
        }
        else if (gameMode == eGameMode.SYNEVAN)
        {
            // Difficulty 0 maps to stage level 10, difficulty 1 to 200 and any other value to
            // 1500. Here these levels only set maxEnemyCount, because no spawn list is built in
            // this mode.
            bossDifficulty = stage;
            if (bossDifficulty == 0)
                normalModeStageCount = 10;
            else if (bossDifficulty == 1)
                normalModeStageCount = 200;
            else
                normalModeStageCount = 1500;
            // arrObject[1] keeps whatever SetBoss or an earlier match put there; this branch does
            // not point it back at enemyCastle.
            arrObject[1].Init(bossDifficulty);
            // Clears the theme flags, so the pause popup shows only the theme taken from
            // bossTheme.
            arrSpawnTheme[0] = 0;
            arrSpawnTheme[1] = 0;
            arrSpawnTheme[2] = 0;
            arrSpawnTheme[3] = 0;
        }


        // Caps how many enemy spawn streams AddEnemy may start. Stage 1 allows 2, stage 45 falls
        // in 30 to 49 and allows 8, and stage 650 is past every bound and allows 15.
        if (normalModeStageCount == 1)
            maxEnemyCount = 2;
        else if (normalModeStageCount >= 2 && normalModeStageCount < 12)
            maxEnemyCount = 4;
        else if (normalModeStageCount >= 12 && normalModeStageCount < 30)
            maxEnemyCount = 6;
        else if (normalModeStageCount >= 30 && normalModeStageCount < 50)
            maxEnemyCount = 8;
        else if (normalModeStageCount >= 50 && normalModeStageCount < 80)
            maxEnemyCount = 10;
        else if (normalModeStageCount >= 80 && normalModeStageCount < 120)
            maxEnemyCount = 11;
        else if (normalModeStageCount >= 120 && normalModeStageCount < 200)
            maxEnemyCount = 12;
        else if (normalModeStageCount >= 200 && normalModeStageCount < 300)
            maxEnemyCount = 13;
        else if (normalModeStageCount >= 300 && normalModeStageCount < 500)
            maxEnemyCount = 14;
        else
            maxEnemyCount = 15;

        isUseSkill = false;
        killCount = 0;

        // Unit counts and their rows in the unit grid are both emptied, so counting starts from
        // zero.
        dicUnitList.Clear();
        ClearUnitList();


        // Ends every coroutine on this component: the enemy spawn streams and goods loop of an
        // earlier match and the lobby animation loop. It must come before GoodsPerSecond is
        // started below, or that new loop would be stopped as well.
        StopAllCoroutines();
        ui_Ingame.warningSprite.SetActive(false);

        // Resets the in-castle character pages, rebinds the jewel and mannequin buttons and
        // reloads the equipped skills for this match.
        BindCharacterButton();
        BindSkillButton();


        // Set before GoodsPerSecond starts, because that loop exits at its first tick if
        // isPlayingGame is false.
        isPlayingGame = true;
        mySpawnTimer = 0.0f;

        // Starting coin and each jewel come from skill calculations 18 and 19. Jewel boxes bought
        // in the last match are dropped right after.
        coin = DataManager.Instance.GetSkillCalculateValueByInt(18);
        arrJewels[0] = DataManager.Instance.GetSkillCalculateValueByInt(19);
        arrJewels[1] = DataManager.Instance.GetSkillCalculateValueByInt(19);
        arrJewels[2] = DataManager.Instance.GetSkillCalculateValueByInt(19);
        arrJewels[3] = DataManager.Instance.GetSkillCalculateValueByInt(19);

        dicJewelBox.Clear();

        RefreshIngameGoods();
        goodsRoutine = StartCoroutine(GoodsPerSecond());


        // Enemy streams are counted from zero again; onResetCost is invoked only when someone has
        // subscribed to it.
        enemyCount = 0;
        if(EventManager.Instance.onResetCost != null)
            EventManager.Instance.onResetCost();
        enemySpawnList.Clear();
        // Outside SYNEVAN, bossTheme becomes -1, which matches no theme index, and the spawn list
        // and theme flags come from the stage level.
        if (gameMode != eGameMode.SYNEVAN)
        {
            bossTheme = -1;
            InEnemySpawnList(normalModeStageCount);
        }
        turret.Init();

        ui_Ingame.PlayAnimationByTimeZero("UI_StageStart");

        // Only NORMAL and COLONY show the theme popup, which sets timeScale to 0 until it is
        // closed, and keep the chosen minimap position. SYNEVAN forces the default position and
        // hides the switch.
        if (gameMode == eGameMode.NORMAL || gameMode == eGameMode.COLONY)
        {
            ShowThemePopup();

            if (isMiniMapPos == true)
                ui_Incastle.cameraObject.transform.localPosition = rightPosition;
            else
                ui_Incastle.cameraObject.transform.localPosition = defaultPosition;

            ui_Incastle.mapPositionChangeBtn.gameObject.SetActive(true);
        }
        else
        {
            ui_Incastle.cameraObject.transform.localPosition = defaultPosition;
            ui_Incastle.mapPositionChangeBtn.gameObject.SetActive(false);
        }
        ui_Ingame.changeBtn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;

        // Resets the lobby animation whose loop StopAllCoroutines ended above.
        lobbyAnimSelecter.AnimationReset();
    }

    /// <summary>
    /// Called by Update at each spawn tick. Every child of InCastle/mannequin_field whose name is
    /// exactly mannequin spawns one unit, so placed mannequins must keep that name.
    /// </summary>
    public void SpawnAllyUnit()
    {
        Transform spawnObject = transform.Find("InCastle").Find("mannequin_field");
        for (int i = 0; i < spawnObject.childCount; i++)
        {
            Transform mann = spawnObject.GetChild(i);
            if (mann.name == "mannequin")
            {
                mann.GetComponent<Mannequin>().SpawnUnit();
            }
        }
    }


    /// <summary>
    /// Registered as onEndGame; name is the name of the object that fell. Each call clears
    /// aimed-skill state, the continuous field and the buff icons, and adds killCount to
    /// achievement value 1. Only the first call after Init shows a popup.
    /// </summary>
    public void EndGame(string name)
    {
        isPositionSkill = false;
        ui_Outcastle.setRange.SetActive(false);
        skillSelector.DisableContinuousField();

        if (EventManager.Instance.onReturn != null)
            EventManager.Instance.onReturn();

        ui_Ingame.attackUPObject.SetActive(false);
        ui_Ingame.repairObject.SetActive(false);
        ui_Ingame.downObject.SetActive(false);

        DataManager.Instance.PlusAchievementInfoValue(1, killCount);
        if (!isGameEnded)
        {
            EventManager.Instance.onStopSound(1);
            if (gameMode == eGameMode.NORMAL)
            {
                // In NORMAL and COLONY, only the fall of the object named EnemyCastle is a win.
                // Any other name, such as the player's castle, is a loss.
                if (name == "EnemyCastle")
                {
                    ShowStageClearPopup();
                }
                else
                {
                    ShowStageFailPopup();
                }
            }
            else if (gameMode == eGameMode.COLONY)
            {
                if (name == "EnemyCastle")
                {
                    ShowColonyClearPopup();
                }
                else
                {
                    ShowColonyFailPopup();
                }
            }
            else if (gameMode == eGameMode.SYNEVAN)
            {
                // SetBoss renames the boss to Boss, so that name is the win condition in this
                // mode.
                if (name == "Boss")
                {
                    ShowSynevanClearPopup();
                }
                else
                {
                    ShowSynevanFailPopup();
                }
            }
            // Stays true until the next Init, so later calls in the same match only do the cleanup
            // above.
            isGameEnded = true;
        }
    }

    /// <summary>
    /// Starts one more endless spawn stream for a random id from enemySpawnList unless enemyCount
    /// has reached maxEnemyCount. enemyCount counts streams, not live units.
    /// </summary>
    public void AddEnemy()
    {
        if (enemyCount < maxEnemyCount)
        {
            int rand = UnityEngine.Random.Range(0, enemySpawnList.Count);
            // During the first spawn tick, ids 107 and 115 are rerolled until another id comes up,
            // so neither can be among the opening streams.
            while (isAddEnemyFirst)
            {
                if (enemySpawnList[rand] != 107 && enemySpawnList[rand] != 115)
                {
                    break;
                }
                rand = UnityEngine.Random.Range(0, enemySpawnList.Count);
            }
            StartCoroutine( SpawnEnemyUnitImpl(enemySpawnList[rand]) );
            enemyCount++;
        }
    }

    /// <summary>
    /// Spawns one unit of the id at once and then one every spawn_time seconds of scaled time, so
    /// x2 speed doubles the rate. It checks isPlayingGame before each spawn, and StopAllCoroutines
    /// in Init also ends it.
    /// </summary>
    public IEnumerator SpawnEnemyUnitImpl(int id)
    {
        UnitData unitData = DataManager.Instance.GetUnitData(id);
        while (true)
        {
            if (isPlayingGame == false)
                break;
            ObjectPool.Instance.GetUnit(id);
            yield return new WaitForSeconds(unitData.spawn_time);
        }
    }
    
    /// <summary>
    /// Waits one second before each payout and exits at the first tick that finds the match over,
    /// clearing goodsRoutine.
    /// </summary>
    public IEnumerator GoodsPerSecond()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (isPlayingGame == false)
                break;
            // Coin rises by skill calculation 20 each second and is capped at twice skill
            // calculation 18 read as a float: with that value at 100, coin stops at 200.
            coin += DataManager.Instance.GetSkillCalculateValueByInt(20);
            if (coin > DataManager.Instance.GetSkillCalculateValueByFloat(18) * 2)
                coin = DataManager.Instance.GetSkillCalculateValueByFloat(18) * 2;
            // Each jewel box level adds 5 a second and caps that jewel at 100 per level, so a
            // level 2 box adds 10 a second up to 200. Jewel types with no box do not grow here.
            if (dicJewelBox.ContainsKey(0))
            {
                arrJewels[0] += 5 * dicJewelBox[0];
                if (arrJewels[0] > dicJewelBox[0] * 100)
                    arrJewels[0] = dicJewelBox[0] * 100;
            }
            if (dicJewelBox.ContainsKey(1))
            {
                arrJewels[1] += 5 * dicJewelBox[1];
                if (arrJewels[1] > dicJewelBox[1] * 100)
                    arrJewels[1] = dicJewelBox[1] * 100;
            }
            if (dicJewelBox.ContainsKey(2))
            {
                arrJewels[2] += 5 * dicJewelBox[2];
                if (arrJewels[2] > dicJewelBox[2] * 100)
                    arrJewels[2] = dicJewelBox[2] * 100;
            }
            if (dicJewelBox.ContainsKey(3))
            {
                arrJewels[3] += 5 * dicJewelBox[3];
                if (arrJewels[3] > dicJewelBox[3] * 100)
                    arrJewels[3] = dicJewelBox[3] * 100;
            }
            RefreshIngameGoods();
        }
        goodsRoutine = null;
    }

    /// <summary>
    /// Registered as onProbabilityGetGoods. It adds 5 to each jewel without the box caps that
    /// GoodsPerSecond applies.
    /// </summary>
    public void MineWorkerSkill()
    {
        arrJewels[0] += 5;
        arrJewels[1] += 5;
        arrJewels[2] += 5;
        arrJewels[3] += 5;
        RefreshIngameGoods();
    }

    /// <summary>
    /// Registered as onUseCoin. When coin is short it returns false and changes nothing. Otherwise
    /// it rolls a float from 0.1 to 100.1 and skips the deduction when the roll is at most item
    /// calculation 36, yet still returns true; with that value at 10, about one spend in ten is
    /// free.
    /// </summary>
    public bool useCoin(float coinValue)
    {
        if (coinValue <= coin)
        {
            float rand = UnityEngine.Random.Range(0.1f, 100.1f);
            if (!(rand <= DataManager.Instance.GetItemCalculateValue(36)))
            {
                coin -= coinValue;
                RefreshIngameGoods();
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Registered as onReturnManneCost; id indexes ui_Incastle.arrManneBtn directly.
    /// </summary>
    public float[] ReturnMannequinCost(int id)
    {
        return ui_Incastle.arrManneBtn[id].ReturnCost();
    }

    /// <summary>
    /// Registered as onChangeGameState. Passing false ends the spawn streams and the goods loop at
    /// their next check and switches Update to its lobby branch.
    /// </summary>
    public void ChangeGameState(bool isPlaying)
    {
        isPlayingGame = isPlaying;
    }

    public bool GetIsPlayGame()
    {
        return isPlayingGame;
    }

    /// <summary>
    /// Registered as onGetStageCount. It returns the level the match plays at: the recommended
    /// level in COLONY and 10, 200 or 1500 in SYNEVAN.
    /// </summary>
    public int GetStageCount()
    {
        return normalModeStageCount;
    }

    /// <summary>
    /// Replaces enemySpawnList with DataManager's list for the stage, using one lookup up to stage
    /// 100 and another above it. It then flags each of four themes whose marker id (100, 104, 108
    /// or 112) appears in the list, for ShowThemePopup and the pause popup.
    /// </summary>
    public void InEnemySpawnList(int stageCount)
    {
        if (stageCount <= 100)
            enemySpawnList = DataManager.Instance.GetStageSpawnDataLow100(stageCount);
        else
            enemySpawnList = DataManager.Instance.GetStageSpawnDataHigh100(stageCount);

        if (enemySpawnList.Exists(x => x == 100))
            arrSpawnTheme[0] = 1;
        else
            arrSpawnTheme[0] = 0;

        if (enemySpawnList.Exists(x => x == 104))
            arrSpawnTheme[1] = 1;
        else
            arrSpawnTheme[1] = 0;

        if (enemySpawnList.Exists(x => x == 108))
            arrSpawnTheme[2] = 1;
        else
            arrSpawnTheme[2] = 0;

        if (enemySpawnList.Exists(x => x == 112))
            arrSpawnTheme[3] = 1;
        else
            arrSpawnTheme[3] = 0;
    }

    /// <summary>
    /// Invoked every 60 seconds from Awake. It adds the per-minute colony rate to crystals and
    /// redraws the lobby labels, where RefreshGoods also applies the crystal cap; nothing is saved
    /// here.
    /// </summary>
    void GetColonyCrystal()
    {
        UserInfo userInfo = DataManager.Instance.userInfo;
        userInfo.crystal_amount += userInfo.colony_reward_minutePerCrystal;
        RefreshGoods();
    }

    /// <summary>
    /// Registered as onBySynevan.
    /// </summary>
    bool isBySynevanMode()
    {
        if (gameMode == eGameMode.SYNEVAN)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Registered as onSetBoss. It puts the boss in the enemy slot, parents it under
    /// OutCastle/UnitField at local (4.4, 0.16), renames it Boss so EndGame can recognise its fall,
    /// points it at the player's castle and records its theme.
    /// </summary>
    void SetBoss(BossObject boss)
    {
        arrObject[1] = boss;
        boss.transform.SetParent(transform.Find("OutCastle").Find("UnitField"));
        boss.transform.localPosition = new Vector2(4.4f, .16f);
        boss.name = "Boss";
        boss.SetTargetCastle(arrObject[0].GetComponent<Castle>());
        bossTheme = boss.theme;
    }

    #region Reinforce

    /// <summary>
    /// Resets the timer that Update counts to 10 seconds while the icon is visible. Turning the
    /// icon off and on re-enables it even when it is already showing.
    /// </summary>
    void DisplayReinforceAnim()
    {
        reinforceTimer = 0f;
        ui_Ingame.attackUPObject.SetActive(false);
        ui_Ingame.attackUPObject.SetActive(true);
    }
    #endregion

    #region Repair

    /// <summary>
    /// Same pattern as the reinforce icon, with Update hiding the icon after 1.5 seconds.
    /// </summary>
    void DisplayRepairAnim()
    {
        repairTimer = 0f;
        ui_Ingame.repairObject.SetActive(false);
        ui_Ingame.repairObject.SetActive(true);
    }
    #endregion

    #region DownHeal

    /// <summary>
    /// Same pattern again, with Update hiding the icon after 1 second.
    /// </summary>
    void DisplayDownAnim()
    {
        downTimer = 0f;
        ui_Ingame.downObject.SetActive(false);
        ui_Ingame.downObject.SetActive(true);
    }
    #endregion

    #region Nuclear

    /// <summary>
    /// Registered as onIsCoolTime; true once nuclearTimer reaches 10. Update raises the timer only
    /// while it is below 11, and casting skill 10 sets it back to 0.
    /// </summary>
    bool IsNuclear()
    {
        if(nuclearTimer >= 10f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    /// <summary>
    /// Every 30 seconds of scaled time, 12 before the pick and 18 after, plays a random lobby
    /// animation. isPlayingGame is checked only after the second wait, and StopAllCoroutines in
    /// Init ends the loop sooner.
    /// </summary>
    IEnumerator LobbyAnimImpl()
    {
        while (true)
        {
            yield return new WaitForSeconds(12f);
            int rand = UnityEngine.Random.Range(0, lobbyAnimSelecter.arrAnim.Length);
            lobbyAnimSelecter.PlayAnimation(rand);
            yield return new WaitForSeconds(18f);
            if (isPlayingGame == true)
                break;
        }   
        lobbyAnimRoutine = null;
    }

    #region Lobby

    /// <summary>
    /// Signs in, pays offline colony crystals, wires the lobby, menu, in-game and in-castle buttons
    /// once, and sets up the tutorial. Popups opened by these buttons are created fresh and get
    /// their own handlers each time.
    /// </summary>
    void Start()
    {
        // The sign-in result arrives in a callback. On success, the user's id starts Firebase, and
        // the analytics login runs only after Firebase calls back.
        gpgs.SignIn((result) =>
        {
            Debug.Log(string.Format("로그인 여부 : {0}", result));
            if (result == true)
            {
                ui_Lobby.testLabel.text = Social.localUser.userName;
                gpgs.FireBaseInit(Social.localUser.id, () =>
                {
                    Debug.Log("fireLogin");
                    gpgs.AnalyticsLogin();
                });
            }
            else
            {
                ui_Lobby.testLabel.text = "로그인안됨";
            }
        });

        // Lobby
        EventManager.Instance.onRefreshGoods += RefreshGoods;
        // Assigned here, not in Awake, so these three delegates are only set once Start has run.
        EventManager.Instance.onRefreshHpBar = new RefreshHpBar(RefreshHpBar);
        // See AddUnitByDictionary for the counting and cost rise this triggers.
        EventManager.Instance.onAddDictionary = new AddDictionary(AddUnitByDictionary);

        EventManager.Instance.onRefreshMark = new RefreshMarker(RefreshMark);

        #region Colony Goods

        UserInfo userInfo = DataManager.Instance.userInfo;

        // Runs only for players with a colony crystal rate. The whole minutes since
        // last_save_time, parsed with DateTime.Parse, decide the payout.
        if (userInfo.colony_reward_minutePerCrystal != 0)
        {
            DateTime timeNow = System.DateTime.Now; //현재시간
            DateTime saveTime = System.DateTime.Parse(userInfo.last_save_time);
            timeDifference = (timeNow - saveTime);
            int cryTime = (int)timeDifference.TotalMinutes;
            // Elapsed minutes are capped at 360. At 3 crystals a minute, 500 minutes away pays 360
            // * 3 = 1080. Zero minutes pays nothing and shows no popup.
            if (cryTime >= 0)
            {
                if (cryTime > 360)
                {
                    cryTime = 360;
                }
                int cryValue = cryTime * userInfo.colony_reward_minutePerCrystal;
                if (cryValue != 0)
                {
                    userInfo.crystal_amount += cryValue;
                    UI_Popup_AccessReward popup = Instantiate(ResourceManager.Instance.GetUIResource("Lobby/UI_Popup_AccessReward")).GetComponent<UI_Popup_AccessReward>();
                    popup.SetUIParent(ui_Lobby.transform);
                    popup.offlineLabel.text = "오프라인 보상";
                    // With zero ruled out above, this format never prints an empty string.
                    popup.rewardLabel.text = string.Format("{0:##,###,###}", cryValue);
                    popup.tab.Reposition();
                    DataManager.Instance.PlusAchievementInfoValue(3, cryValue);
                    popup.closeBtn.onClick.Add(new EventDelegate(() =>
                    {
                        popup.Close();
                    }));
                    // The payout is saved right away, along with the rest of the user info.
                    DataManager.Instance.SaveInfo();
                }
            }
            else
            {
                // When the clock reads earlier than the saved time, a full day's rate is taken
                // instead: at 2 crystals a minute that is -24 * 60 * 2 = -2880. The value is shown
                // as a negative number and saved at once.
                int cryValue = -24 * 60 * userInfo.colony_reward_minutePerCrystal;
                userInfo.crystal_amount += cryValue;
                UI_Popup_AccessReward popup = Instantiate(ResourceManager.Instance.GetUIResource("Lobby/UI_Popup_AccessReward")).GetComponent<UI_Popup_AccessReward>();
                popup.SetUIParent(ui_Lobby.transform);
                popup.offlineLabel.text = "시간 조작 감지";
                popup.rewardLabel.text = string.Format("{0:##,###,###}", cryValue);
                popup.tab.Reposition();
                popup.closeBtn.onClick.Add(new EventDelegate(() =>
                {
                    popup.Close();
                }));
                DataManager.Instance.SaveInfo();
            }
        }
        #endregion
        RefreshMark();

        // Adds 20000 crystals and 3000 diamonds, redraws the labels and logs an analytics event;
        // nothing is saved by this handler.
        ui_Lobby.cheatButton.onClick.Add(new EventDelegate(() =>
        {
            DataManager.Instance.userInfo.crystal_amount += 20000;
            DataManager.Instance.userInfo.diamond_amount += 3000;
            RefreshGoods();
            ui_Lobby.testLabel.text = Social.localUser.userName;

            FirebaseAnalytics.LogEvent("EVENT_DEV_CHEAT_PLAY");
        }));
        #region Lobby Menu

        // The lobby opens on the first stage not yet cleared, best_stage + 1.
        stageCount = DataManager.Instance.userInfo.best_stage + 1;
        ChangeStageLabel();
        RefreshGoods();

        // MenuButton
        ui_Lobby.menuButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);
            // isMenuPop tracks whether the menu is slid up, so each press plays the opposite
            // animation. On first start, opening the menu raises its panel depth and plays
            // tutorial step 2.
            if (isMenuPop == true)
            {
                ui_Lobby.menuAnim.Play("UI_UpMenuReverse");
                isMenuPop = false;
            }
            else
            {
                ui_Lobby.menuAnim.Play("UI_UpMenuSlide");
                isMenuPop = true;
                if (isFirstStart == true)
                {
                    ui_Lobby.menuPanel.depth = 1;
                    ui_Lobby.uiAnim.Play("UI_Tutorial2");
                }
            }
        }));

        //OptionButton
        ui_Lobby.settingButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);
            // A new options popup is built on each press. Its sliders start from the current
            // volumes and push every change to the sound system at once.
            UI_Popup_Option option = Instantiate(ResourceManager.Instance.GetUIResource("Option/UI_Popup_Option")).GetComponent<UI_Popup_Option>();
            option.transform.localPosition = Vector3.zero;
            option.SetUIParent(ui_Lobby.transform);

            option.mainSoundSlider.value = App.Instance.sound.mainVolume;
            option.sfxSoundSlider.value = App.Instance.sound.sfxVolume;

            option.mainSoundSlider.onChange.Add(new EventDelegate(() =>
            {
                App.Instance.sound.SoundVolumeControl("BGM", option.mainSoundSlider.value);
            }));
            option.sfxSoundSlider.onChange.Add(new EventDelegate(() =>
            {
                App.Instance.sound.SoundVolumeControl("SFX", option.sfxSoundSlider.value);
            }));

            option.closeBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                option.Close();
            }));

            // Shows a loading overlay while the cloud save runs, then closes it in the callback
            // and shows saveInfoObject[0] on success or saveInfoObject[1] on failure.
            option.saveBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(3);
                UI_Base loading = Instantiate(ResourceManager.Instance.GetUIResource("Option/UI_Loading"));
                loading.SetUIParent(ui_Lobby.transform);
                gpgs.SaveData((isSaved, _) =>
                {
                    loading.Close();
                    EventManager.Instance.onPlaySound(4);

                    UI_Popup_Save popup = Instantiate(ResourceManager.Instance.GetUIResource("Option/UI_Popup_Save")).GetComponent<UI_Popup_Save>();
                    popup.transform.localPosition = Vector3.zero;
                    popup.SetUIParent(ui_Lobby.transform);
                    if (isSaved)
                    {
                        popup.saveInfoObject[0].SetActive(true);
                    }
                    else
                    {
                        popup.saveInfoObject[1].SetActive(true);
                    }
                });
            }));

            option.loadBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(4);
                UI_Popup_LoadComfirm loadconfirm = Instantiate(ResourceManager.Instance.GetUIResource("Option/UI_Popup_LoadConfirm")).GetComponent<UI_Popup_LoadComfirm>();
                loadconfirm.SetUIParent(ui_Lobby.transform);
                loadconfirm.noBtn.onClick.Add(new EventDelegate(() =>
                {
                    EventManager.Instance.onPlaySound(5);
                    loadconfirm.Close();
                }));
                loadconfirm.okBtn.onClick.Add(new EventDelegate(() =>
                {
                    EventManager.Instance.onPlaySound(3);
                    UI_Base loading = Instantiate(ResourceManager.Instance.GetUIResource("Option/UI_Loading"));
                    loading.SetUIParent(ui_Lobby.transform);
                    // isConnected and hasSavedData choose among three outcomes. Found data turns
                    // on loadingDim and loadInfoObject[0]. No data, or no connection, shows
                    // loadInfoObject[1] with a message.
                    gpgs.LoadData((isConnected, hasSavedData) =>
                    {
                        EventManager.Instance.onPlaySound(4);
                        loading.Close();

                        UI_Popup_Load popup = Instantiate(ResourceManager.Instance.GetUIResource("Option/UI_Popup_Load")).GetComponent<UI_Popup_Load>();
                        popup.transform.localPosition = Vector3.zero;
                        popup.SetUIParent(ui_Lobby.transform);
                        popup.Init(isConnected);
                        if (isConnected)
                        {
                            if (hasSavedData)
                            {
                                loadingDim.SetActive(true);
                                popup.loadInfoObject[0].SetActive(true);
                            }
                            else
                            {
                                popup.poplabel.text = "저장된 데이터가 없습니다.";
                                popup.loadInfoObject[1].SetActive(true);
                            }
                        }
                        else
                        {
                            popup.poplabel.text = "[F30B0B]인터넷 연결을 확인하세요.";
                            popup.loadInfoObject[1].SetActive(true);
                        }
                    });
                }));
            }));
        }));

        // RankingButton
        ui_Lobby.rankingButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(3);
            // Opens the Google Play Games leaderboard that ShowStageClearPopup reports best stages
            // to.
            PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
        }));

        // HelpButton
        ui_Lobby.helpingButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);
            UI_Popup_HelpList helpPopup = Instantiate(ResourceManager.Instance.GetUIResource("Help/UI_Popup_HelpList")).GetComponent<UI_Popup_HelpList>();
            helpPopup.SetUIParent(ui_Lobby.transform);
            helpPopup.closeBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                helpPopup.Close();
            }));
            // Eight help buttons are wired. Copying i into index gives each lambda its own value
            // instead of the loop variable's final one.
            for (int i = 0; i < 8; i++)
            {
                int index = i;
                helpPopup.arrHelpBtn[index].onClick.Add(new EventDelegate(() =>
                {
                    EventManager.Instance.onPlaySound(4);
                    UI_Bind_Help popup = Instantiate(ResourceManager.Instance.GetUIResource("Help/UI_Popup_Help")).GetComponent<UI_Bind_Help>();
                    popup.SetUIParent(ui_Lobby.transform);
                    popup.Init(index);
                    // Opening the last help page during the tutorial ends the tutorial: its object
                    // is destroyed, and both the local and the DataManager first-start flags are
                    // cleared.
                    if (index == 7 && isFirstStart == true)
                    {
                        Destroy(ui_Lobby.tutorialObject);
                        isFirstStart = false;
                        DataManager.Instance.isFirstStart = false;
                    }
                }));
            }
            // While the tutorial runs, opening help raises the tutorial panel's depth and plays
            // step 3.
            if (isFirstStart == true)
            {
                ui_Lobby.tutorialObject.GetComponent<UIPanel>().depth = 5;
                ui_Lobby.uiAnim.Play("UI_Tutorial3");
            }
        }));

        // CreditButton
        ui_Lobby.creditButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);
            UI_Popup_BasicPop creditPopup = Instantiate(ResourceManager.Instance.GetUIResource("Lobby/UI_Popup_Credit")).GetComponent<UI_Popup_BasicPop>();
            creditPopup.SetUIParent(ui_Lobby.transform);
            creditPopup.closeBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                creditPopup.Close();
            }));
        }));

        // PrevButton
        ui_LobbyMenu.prevButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);
            // Steps down one stage but never below 1. The listener added next sends held presses
            // to FixedUpdate for repeated steps.
            if (stageCount != 1)
            {
                stageCount--;
                ChangeStageLabel();
            }
        }));
        // The listener only records press and release in isPrevPress; FixedUpdate does the
        // counting.
        ui_LobbyMenu.prevButton.gameObject.AddComponent<UIEventListener>().onPress = OnPrevPress;

        //NextButton
        ui_LobbyMenu.nextButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);
            // Allows stepping up to best_stage + 1, the first stage not yet cleared, and no
            // further.
            if (stageCount <= DataManager.Instance.userInfo.best_stage)
            {
                stageCount++;
                ChangeStageLabel();
            }
        }));
        ui_LobbyMenu.nextButton.gameObject.AddComponent<UIEventListener>().onPress = OnNextPress;

        // StageButton
        ui_LobbyMenu.stageButton.onClick.Add(new EventDelegate(() =>
        {
            // A hold that opened the number pad is no tap: its release starts no stage.
            if (stagePressedTime > 1f)
                return;
            EventManager.Instance.onPlaySound(2);

            // Starts NORMAL at the stage shown on the label.
            Init(eGameMode.NORMAL, stageCount);
        }));
        ui_LobbyMenu.stageButton.gameObject.AddComponent<UIEventListener>().onPress = OnStagePress;

        // UpgradeButton
        ui_LobbyMenu.upgradeButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);

            UI_Popup_Upgrade popup = Instantiate(ResourceManager.Instance.GetUIResource("Upgrade/UI_Popup_Upgrade")).GetComponent<UI_Popup_Upgrade>();
            // ui_Upgrade is set before UpgradeListConnect subscribes
            // RefreshUpgradePopupCrystalLabel, which writes through ui_Upgrade whenever
            // onRefreshGoods fires.
            ui_Upgrade = popup;
            UpgradeListConnect(popup);
            popup.SetUIParent(ui_Lobby.transform);
            // The lobby menu stays hidden until the upgrade popup's close button shows it again.
            ui_LobbyMenu.Hide();
        }));

        // ItemButton
        ui_LobbyMenu.itemButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);
            UI_Popup_ItemDex popupItemdex = Instantiate(ResourceManager.Instance.GetUIResource("ItemList/UI_Popup_ItemDex")).GetComponent<UI_Popup_ItemDex>();
            popupItemdex.SetUIParent(ui_Lobby.transform);
            popupItemdex.closeBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                DataManager.Instance.NewItemReset();
                popupItemdex.Close();
            }));
            ItemListConnect(popupItemdex);
        }));

        // AchievementButton
        ui_LobbyMenu.achieveButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);
            // The daily check and marker refresh run before the achievement list is built from
            // DataManager.
            DataManager.Instance.DailyCheck();
            RefreshMark();
            UI_Popup_Achievement popupAchieve = Instantiate(ResourceManager.Instance.GetUIResource("Achievements/UI_Popup_Achievement")).GetComponent<UI_Popup_Achievement>();
            AchievementListConnect(popupAchieve);
            popupAchieve.SetUIParent(ui_Lobby.transform);
            popupAchieve.closeBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                popupAchieve.Close();
            }));
        }));

        // SynevanButton
        ui_LobbyMenu.synevanButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);
            // The day key is year, two-digit month and two-digit day joined. A change from the stored
            // key resets the daily user info, including the raid clear count checked in
            // ShowSynevanClearPopup.
            int day = int.Parse(string.Format("{0}{1:00}{2:00}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day));
            if (day != DataManager.Instance.userInfo.daily_checker)
            {
                DataManager.Instance.userInfo.daily_checker = day;
                DataManager.Instance.ResetDailyUserInfo();
            }
            UI_Popup_Synevan popupSynevan = Instantiate(ResourceManager.Instance.GetUIResource("Synevan/UI_Popup_Synevan")).GetComponent<UI_Popup_Synevan>();
            popupSynevan.SetUIParent(ui_Lobby.transform);
            popupSynevan.closeBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                popupSynevan.Close();
            }));
            // The four ready buttons open boss info for ids 200 to 203, the same ids the boss
            // result popups build as bossTheme + 200.
            popupSynevan.synevanReadyBtn[0].onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(4);
                UI_Bind_BossInfo infoPopup = Instantiate(ResourceManager.Instance.GetUIResource("Synevan/UI_Popup_BossInfo")).GetComponent<UI_Bind_BossInfo>();
                infoPopup.SetUIParent(popupSynevan.transform);
                infoPopup.Init(200);
            }));
            popupSynevan.synevanReadyBtn[1].onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(4);
                UI_Bind_BossInfo infoPopup = Instantiate(ResourceManager.Instance.GetUIResource("Synevan/UI_Popup_BossInfo")).GetComponent<UI_Bind_BossInfo>();
                infoPopup.SetUIParent(popupSynevan.transform);
                infoPopup.Init(201);
            }));
            popupSynevan.synevanReadyBtn[2].onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(4);
                UI_Bind_BossInfo infoPopup = Instantiate(ResourceManager.Instance.GetUIResource("Synevan/UI_Popup_BossInfo")).GetComponent<UI_Bind_BossInfo>();
                infoPopup.SetUIParent(popupSynevan.transform);
                infoPopup.Init(202);
            }));
            popupSynevan.synevanReadyBtn[3].onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(4);
                UI_Bind_BossInfo infoPopup = Instantiate(ResourceManager.Instance.GetUIResource("Synevan/UI_Popup_BossInfo")).GetComponent<UI_Bind_BossInfo>();
                infoPopup.SetUIParent(popupSynevan.transform);
                infoPopup.Init(203);
            }));
            popupSynevan.PlayPop();
        }));

        // ColonyButton
        ui_LobbyMenu.colonyButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(3);
            // Allows only one colony popup at a time. A new one is built only when the cached
            // object is null, which Unity's == also reports after the object is destroyed.
            if (colonyPopupObject == null)
            {
                var popupColony = Instantiate(ResourceManager.Instance.GetUIResource("Colony/UI_Popup_Colony")).GetComponent<UI_Bind_Colony>();
                popupColony.SetUIParent(ui_Lobby.transform);
                colonyPopupObject = popupColony.gameObject;
            }
        }));

        // RandomBoxButton
        ui_LobbyMenu.randomBoxButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);
            UI_Popup_RandomBox popuprandomBox = Instantiate(ResourceManager.Instance.GetUIResource("RandomBox/UI_Popup_RandomBox")).GetComponent<UI_Popup_RandomBox>();
            ui_RandomBox = popuprandomBox;
            // RefreshRandomBoxPopup stays subscribed to onRefreshGoods only while this popup is
            // open. The immediate invoke sets the lock overlays and the lobby totals at once.
            EventManager.Instance.onRefreshGoods += RefreshRandomBoxPopup;
            EventManager.Instance.onRefreshGoods();
            popuprandomBox.SetUIParent(ui_Lobby.transform);
            popuprandomBox.closeBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                popuprandomBox.Close();
                EventManager.Instance.onRefreshGoods -= RefreshRandomBoxPopup;
                ui_RandomBox = null;
            }));
            popuprandomBox.openOneBoxBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(4);
                // One box costs 300 diamonds and needs a non-empty random box item list. With
                // fewer diamonds, the press only plays a sound.
                if (DataManager.Instance.userInfo.diamond_amount >= 300)
                {
                    if (DataManager.Instance.GetRandomBoxItemList().Count != 0)
                    {
                        DataManager.Instance.userInfo.diamond_amount -= 300;
                        EventManager.Instance.onRefreshGoods();
                        UI_Bind_RandomBoxResult popup = Instantiate(ResourceManager.Instance.GetUIResource("RandomBox/UI_Popup_RandomBoxResult")).GetComponent<UI_Bind_RandomBoxResult>();
                        popup.SetUIParent(popuprandomBox.transform);
                        popup.Init(UI_Bind_RandomBoxResult.eBoxType.ONE);
                    }
                    else
                    {
                        UI_Popup_BasicPop popupNot = Instantiate(ResourceManager.Instance.GetUIResource("RandomBox/UI_Popup_RandomBoxNot")).GetComponent<UI_Popup_BasicPop>();
                        popupNot.SetUIParent(ui_Lobby.transform);
                        popupNot.closeBtn.onClick.Add(new EventDelegate(() =>
                        {
                            EventManager.Instance.onPlaySound(3);
                            popupNot.Close();
                        }));
                    }
                }
            }));
            popuprandomBox.openTenBoxBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(4);
                // Ten boxes cost 300 * 9 = 2700 diamonds, the price of nine single boxes.
                if (DataManager.Instance.userInfo.diamond_amount >= 300 * 9)
                {
                    if (DataManager.Instance.GetRandomBoxItemList().Count != 0)
                    {
                        DataManager.Instance.userInfo.diamond_amount -= 300 * 9;
                        EventManager.Instance.onRefreshGoods();
                        UI_Bind_RandomBoxResult popup = Instantiate(ResourceManager.Instance.GetUIResource("RandomBox/UI_Popup_RandomBoxResult")).GetComponent<UI_Bind_RandomBoxResult>();
                        popup.SetUIParent(popuprandomBox.transform);
                        popup.Init(UI_Bind_RandomBoxResult.eBoxType.TEN);
                    }
                    else
                    {
                        UI_Popup_BasicPop popupNot = Instantiate(ResourceManager.Instance.GetUIResource("RandomBox/UI_Popup_RandomBoxNot")).GetComponent<UI_Popup_BasicPop>();
                        popupNot.SetUIParent(ui_Lobby.transform);
                        popupNot.closeBtn.onClick.Add(new EventDelegate(() =>
                        {
                            EventManager.Instance.onPlaySound(3);
                            popupNot.Close();
                        }));
                    }
                }
            }));
        }));
        #endregion
        #region Ingame
        // Camera anchors for the two views. Out-castle x = 20 is the left bound of the drag clamp
        // in Update, and 3.6 is the orthographic size both views use at first.
        outCastleCameraPosition = new Vector3(20f, 0f, -10f);
        if (isMiniMap)
        {
            inCastleCameraPosition = new Vector3(2f, 0f, -10f);
        }
        else
        {
            inCastleCameraPosition = new Vector3(0f, 0f, -10f);
        }
        InCastleCameraSize = 3.6f;

        // FastButton
        ui_Ingame.fastBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);
            // timeScale changes only when the game is not frozen at 0, so toggling during a pause
            // leaves it paused; the resume code then applies the speed from isFast.
            isFast = !isFast;
            if (isFast)
            {
                if (Time.timeScale != 0f)
                    Time.timeScale = 2f;
                ui_Ingame.fastLabel.text = "x2";
            }
            else
            {
                if (Time.timeScale != 0f)
                    Time.timeScale = 1f;
                ui_Ingame.fastLabel.text = "x1";
            }
        }));

        // ChangeButton
        ui_Ingame.changeBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);
            // Each switch saves the current camera position, and for the in-castle view also its
            // zoom, before it moves, so each view comes back as it was left. The out-castle view
            // always uses size 3.6.
            isInCastleView = !isInCastleView;
            if (isInCastleView)
            {
                ui_Ingame.changeBtn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
                ui_Outcastle.Hide();
                ui_Incastle.Show();
                Camera.main.orthographicSize = InCastleCameraSize;
                outCastleCameraPosition = Camera.main.transform.position;
                Camera.main.transform.position = inCastleCameraPosition;

                // re-usable skill button
                ui_Ingame.repairObject.SetActive(false);
            }
            else
            {
                ui_Ingame.changeBtn.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
                ui_Incastle.Hide();
                ui_Outcastle.Show();
                InCastleCameraSize = Camera.main.orthographicSize;
                Camera.main.orthographicSize = 3.6f;
                inCastleCameraPosition = Camera.main.transform.position;
                Camera.main.transform.position = outCastleCameraPosition;
            }
        }));

        // PauseButton
        ui_Ingame.pauseBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(4);
            // Freezes the game until the continue button restores 2 or 1 from isFast.
            Time.timeScale = 0f;
            UI_Popup_Pause popup = Instantiate(ResourceManager.Instance.GetUIResource("GamePop/UI_Popup_Pause")).GetComponent<UI_Popup_Pause>();
            popup.SetUIParent(ui_Ingame.transform);
            popup.transform.localPosition = Vector3.zero;

            popup.continueBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                if (isFast)
                    Time.timeScale = 2f;
                else
                    Time.timeScale = 1f;
                popup.Close();
            }));

            popup.giveupBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(3);
                // Giving up leaves without EndGame, so no result popup or kill-count achievement.
                // Clearing isPlayingGame ends the spawn streams and goods loop at their next
                // check, and in SYNEVAN the boss is destroyed.
                isPlayingGame = false;
                skillSelector.DisableContinuousField();
                if (EventManager.Instance.onReturn != null)
                    EventManager.Instance.onReturn();
                ui_Ingame.attackUPObject.SetActive(false);
                if (gameMode == eGameMode.SYNEVAN)
                    Destroy(arrObject[1].gameObject);
                ShowLobby();
                popup.Close();
            }));

            // Theme icons come from the spawn-list flags in NORMAL and COLONY and from bossTheme
            // in SYNEVAN, where those flags are all 0.
            if (arrSpawnTheme[0] == 1 || bossTheme == 0)
            {
                popup.themeObject[0].SetActive(true);
            }
            if (arrSpawnTheme[1] == 1 || bossTheme == 1)
            {
                popup.themeObject[1].SetActive(true);
            }
            if (arrSpawnTheme[2] == 1 || bossTheme == 2)
            {
                popup.themeObject[2].SetActive(true);
            }
            if (arrSpawnTheme[3] == 1 || bossTheme == 3)
            {
                popup.themeObject[3].SetActive(true);
            }
            popup.themeTable.Reposition();
            popup.PlayAnimationByTimeZero("UI_POP");

        }));

        #region Skill

        // equipskill from Outcastle

        arrEquipSkill = new int[4];
        // Cached once, so Update can swap the range sprite between set and notset every frame
        // while a skill is aimed.
        ui_Outcastle.setSprite = ui_Outcastle.setRange.GetComponent<UISprite>();
        
        #endregion

        #region Build
        // Construction from Incastle

        arrCharacterTabIndex = new int[4];

        //tab
        for (int i = 0; i < ui_Incastle.arrTabBtn.Length; i++)
        {
            // Copying i into index keeps each tab's lambda bound to its own tab number.
            int index = i;
            ui_Incastle.arrTabBtn[index].onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(2);
                // Before the tab changes, the current jewel counts go to any mannequin cost
                // listener.
                if (EventManager.Instance.onMannequinCost != null)
                    EventManager.Instance.onMannequinCost(arrJewels);
                IncastleTabChange(index);
            }));
        }
        //character
        ui_Incastle.changeBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);
            IncastleCharacterTabChange();
        }));
        //minimap
        ui_Incastle.mapBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(2);
            // Turning the minimap on or off moves the saved in-castle camera x to -2 or 0 and
            // applies it at once.
            isMiniMap = !isMiniMap;
            if (isMiniMap)
            {
                inCastleCameraPosition.x = -2f;
                ui_Incastle.minimap.SetActive(true);
            }
            else
            {
                inCastleCameraPosition.x = 0f;
                ui_Incastle.minimap.SetActive(false);
            }
            Camera.main.transform.position = inCastleCameraPosition;
        }));
        //minimap position
        ui_Incastle.mapPositionChangeBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(3);
            // Toggles the in-castle camera object between rightPosition and defaultPosition and
            // swaps the button icon to match.
            if (isMiniMapPos)
            {
                isMiniMapPos = false;
                ui_Incastle.cameraObject.transform.localPosition = defaultPosition;
                ui_Incastle.mapPositionChangeBtn.normalSprite = "UI_Icon_Play";
            }
            else
            {
                isMiniMapPos = true;
                ui_Incastle.cameraObject.transform.localPosition = rightPosition;
                ui_Incastle.mapPositionChangeBtn.normalSprite = "UI_Icon_PlayBackwards";
            }
        }));
        #endregion
        #endregion

        //tutorial
        if (DataManager.Instance.isFirstStart == true)
        {
            // On first start, tutorial step 1 plays. Otherwise the tutorial object is destroyed,
            // and the code that uses it runs only while isFirstStart is true.
            isFirstStart = true;
            ui_Lobby.tutorialObject.SetActive(true);
            ui_Lobby.uiAnim.Play("UI_Tutorial1");
        }
        else
        {
            isFirstStart = false;
            Destroy(ui_Lobby.tutorialObject);
        }
    }

    /// <summary>
    /// Writes the stage label. It greys the next button once stageCount passes best_stage and the
    /// previous button at stage 1, matching the limits the buttons enforce.
    /// </summary>
    void ChangeStageLabel()
    {
        ui_LobbyMenu.stageLabel.text = string.Format("STAGE {0}", stageCount);
        if (stageCount > DataManager.Instance.userInfo.best_stage)
        {
            ui_LobbyMenu.nextButton.GetComponent<UISprite>().color = Color.grey;
        }
        else
        {
            ui_LobbyMenu.nextButton.GetComponent<UISprite>().color = Color.white;
        }
        if (stageCount == 1)
        {
            ui_LobbyMenu.prevButton.GetComponent<UISprite>().color = Color.grey;
        }
        else
        {
            ui_LobbyMenu.prevButton.GetComponent<UISprite>().color = Color.white;
        }
    }

    /// <summary>
    /// UIEventListener press callbacks; they only record state, and FixedUpdate acts on it.
    /// </summary>
    void OnPrevPress(GameObject go, bool press)
    {
        isPrevPress = press;
    }

    void OnNextPress(GameObject go, bool press)
    {
        isNextPress = press;
    }

    void OnStagePress(GameObject go, bool press)
    {
        isStagePress = press;
    }

    /// <summary>
    /// Clamps crystals to 999,999,999 before drawing both lobby totals. The format prints 0 for
    /// zero and 1234567 as 1,234,567.
    /// </summary>
    void RefreshGoods()
    {
        if (DataManager.Instance.userInfo.crystal_amount > 999999999)
        {
            DataManager.Instance.userInfo.crystal_amount = 999999999;
        }
        ui_Lobby.crystalLabel.text = string.Format("{0:###,###,##0}", DataManager.Instance.userInfo.crystal_amount);
        ui_Lobby.diamondLabel.text = string.Format("{0:###,###,##0}", DataManager.Instance.userInfo.diamond_amount);
    }

    /// <summary>
    /// Shows each lobby marker exactly when its DataManager check returns true.
    /// </summary>
    void RefreshMark()
    {
        if (DataManager.Instance.ItemReinforceChecker())
        {
            ui_LobbyMenu.itemMark.SetActive(true);
        }
        else
        {
            ui_LobbyMenu.itemMark.SetActive(false);
        }

        if (DataManager.Instance.AchieveChecker())
        {
            ui_LobbyMenu.achieveMark.SetActive(true);
        }
        else
        {
            ui_LobbyMenu.achieveMark.SetActive(false);
        }
    }

    /// <summary>
    /// Draws coin and the four jewels rounded to whole numbers. It then pushes coin to the jewel
    /// and skill cost listeners and the jewel array to the mannequin cost listeners, each only when
    /// subscribed. Most coin and jewel changes in this class are followed by a call here.
    /// </summary>
    public void RefreshIngameGoods()
    {
        ui_Ingame.goldLabel.text = string.Format("{0:0}", coin);
        ui_Ingame.brownLabel.text = string.Format("{0:0}", arrJewels[0]);
        ui_Ingame.blueLabel.text = string.Format("{0:0}", arrJewels[1]);
        ui_Ingame.grayLabel.text = string.Format("{0:0}", arrJewels[2]);
        ui_Ingame.greenLabel.text = string.Format("{0:0}", arrJewels[3]);
        if(EventManager.Instance.onJewelCostCheck != null)
            EventManager.Instance.onJewelCostCheck(coin);
        if (EventManager.Instance.onSkillCost != null)
            EventManager.Instance.onSkillCost(coin);
        if (EventManager.Instance.onMannequinCost != null)
            EventManager.Instance.onMannequinCost(arrJewels);
    }

    /// <summary>
    /// type indexes the HP bars; RefreshIngameUI fills bars 0 and 1. The label rounds up, so 0.345
    /// shows 35%, and any value at or below 0 shows 0%.
    /// </summary>
    public void RefreshHpBar(int type, float value)
    {
        ui_Ingame.arrHpBar[type].value = value;
        if (value > 0)
            ui_Ingame.arrHpLabel[type].text = string.Format("{0:0}%", Mathf.Ceil(value * 100f));
        else
            ui_Ingame.arrHpLabel[type].text = "0%";
    }

    #endregion

    #region UpgradePopup

    /// <summary>
    /// Fills a new upgrade popup. It subscribes the crystal label to onRefreshGoods until close,
    /// builds one list row per upgrade in four tabs, and wires help, close and tab buttons. Skill
    /// rows can start the icon drag that Update's lobby branch finishes.
    /// </summary>
    void UpgradeListConnect(UI_Popup_Upgrade popupUpgrade)
    {
        upgradeTabIndex = 0;
        EventManager.Instance.onRefreshGoods += RefreshUpgradePopupCrystalLabel;
        List<UpgradeData> upgradeDataList = DataManager.Instance.GetDataList<UpgradeData>();

        popupUpgrade.gameObject.AddComponent<UI_Bind_Upgrade>().Init(popupUpgrade);

        List<UpgradeFormulaData> formulaDataList = DataManager.Instance.GetDataList<UpgradeFormulaData>();
        // Each tab gets the upgrades with that tab_group; the Find by gridIndex orders rows by
        // tab_group_id.
        for (int tabIndex = 0; tabIndex < 4; tabIndex++)
        {
            List<UpgradeData> tabUpgradeList = upgradeDataList.FindAll(x => x.tab_group == tabIndex);
            List<SkillData> skillDataList = DataManager.Instance.GetDataList<SkillData>();
            int index = tabIndex;
            for (int gridIndex = 0; gridIndex < tabUpgradeList.Count; gridIndex++)
            {
                // In tab 2, rows with tab_group_id above 3 appear only once GetColonyClearBySkill
                // reports the matching upgrade id as cleared.
                if (index == 2 && gridIndex > 3)
                {
                    UpgradeData upgradeData = tabUpgradeList.Find(x => x.tab_group_id == gridIndex);
                    if (DataManager.Instance.GetColonyClearBySkill(upgradeData.id) == false)
                        continue;
                }
                var upgradeListObject = Instantiate(ResourceManager.Instance.GetUIResource("Upgrade/UI_UpgradeList"));
                upgradeListObject.gameObject.name = "UI_UpgradeList";
                upgradeListObject.SetUIParent(popupUpgrade.arrGridList[index].transform);
                upgradeListObject.gameObject.AddComponent<UI_Bind_UpgradeList>().Init(tabUpgradeList.Find(x => x.tab_group_id == gridIndex), () =>
                {
                    EventManager.Instance.onRefreshGoods();
                }, (skillId) => 
                {
                    // Pressing a skill row starts a drag. Update's lobby branch moves
                    // skillIconObject with the pointer and, on release, fires onSkillChange and
                    // hides the icon.
                    isSkillPress = true;
                    popupUpgrade.selectSpriteObject.SetActive(true);
                    // Maps the pressed tab_group_id back to its upgrade id, then to that
                    // SkillData's res_name.
                    popupUpgrade.selectSkillSprite.spriteName = skillDataList.Find(x => x.id == tabUpgradeList.Find(y => y.tab_group_id == skillId).id).res_name;
                    popupUpgrade.selectSpriteObject.GetComponent<SkillEquip>().Init(skillId);
                    skillIconObject = popupUpgrade.selectSpriteObject;
                });
            }
            popupUpgrade.arrGridList[index].Reposition();
        }

        popupUpgrade.helpBtn.onClick.Add(new EventDelegate(()=> 
        {
            EventManager.Instance.onPlaySound(4);
            UI_Popup_BasicPop popup = Instantiate(ResourceManager.Instance.GetUIResource("Skill/UI_Popup_SkillHelper")).GetComponent<UI_Popup_BasicPop>();
            popup.SetUIParent(popupUpgrade.transform);
            popup.transform.localPosition = Vector3.zero;
            popup.closeBtn.onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(5);
                popup.Close();
            }));
        }));

        popupUpgrade.closeButton.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(5);
            // Unsubscribing here pairs with the += above; ui_Upgrade is cleared in the same step.
            EventManager.Instance.onRefreshGoods -= RefreshUpgradePopupCrystalLabel;
            ui_Upgrade = null;
            popupUpgrade.Close();
            ui_LobbyMenu.Show();
        }));

        for (int i = 0; i < 4; i++)
        {
            int index = i;
            popupUpgrade.arrTabBtn[index].onClick.Add(new EventDelegate(() =>
            {
                EventManager.Instance.onPlaySound(2);
                UpgradeListTabChange(popupUpgrade, index);
            }));
        }
        EventManager.Instance.onSkillRefresh();
    }

    /// <summary>
    /// Writes through ui_Upgrade, so it may only stay subscribed while the upgrade popup is open.
    /// </summary>
    void RefreshUpgradePopupCrystalLabel()
    {
        ui_Upgrade.crystalLabel.text = string.Format("{0:###,###,##0}", DataManager.Instance.userInfo.crystal_amount);
        ui_Upgrade.table.Reposition();
    }

    /// <summary>
    /// Each grid's grandparent is the container shown for a tab. Hiding the old one before showing
    /// the new keeps one tab visible, and passing the current index leaves it shown.
    /// </summary>
    void UpgradeListTabChange(UI_Popup_Upgrade popupUpgrade, int tabIndex)
    {
        popupUpgrade.arrGridList[upgradeTabIndex].transform.parent.parent.gameObject.SetActive(false);
        popupUpgrade.arrGridList[tabIndex].transform.parent.parent.gameObject.SetActive(true);
        upgradeTabIndex = tabIndex;
    }
    #endregion

    #region ItemListPopup

    /// <summary>
    /// Splits items into page 1 (ids under 28) and page 2 (ids 28 and up) and shows page 1. The
    /// page buttons clear the grid and redraw only when the page actually changes.
    /// </summary>
    void ItemListConnect(UI_Popup_ItemDex popup)
    {
        popup.pageIndex = 1;
        popup.indexLabel.text = popup.pageIndex.ToString();

        List<ItemData> itemData = DataManager.Instance.GetDataList<ItemData>();
        List<ItemData> pageOneDataList = itemData.FindAll(x => x.id < 28);
        List<ItemData> pageTwoDataList = itemData.FindAll(x => x.id >= 28);

        DisplayItemList(popup, pageOneDataList);

        //Prev Page Button
        popup.prevBtn.onClick.Add(new EventDelegate(() =>
        {
            if (popup.pageIndex != 1)
            {
                EventManager.Instance.onPlaySound(2);
                popup.pageIndex = 1;
                popup.indexLabel.text = popup.pageIndex.ToString();
                GridClear(popup);
                DisplayItemList(popup, pageOneDataList);
            }
        }));

        //Next Page Button
        popup.nextBtn.onClick.Add(new EventDelegate(() =>
        {
            if (popup.pageIndex != 2)
            {
                EventManager.Instance.onPlaySound(2);
                popup.pageIndex = 2;
                popup.indexLabel.text = popup.pageIndex.ToString();
                GridClear(popup);
                DisplayItemList(popup, pageTwoDataList);
            }
        }));

        //ItemInfo Popup ExitBtn
        popup.itemInfo.closeBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onPlaySound(5);
            popup.itemInfo.Hide();
        }));
    }

    /// <summary>
    /// Lays items out seven to a row across popup.arrHorizontalGrid. The eighth item (i = 7) starts
    /// row 1 and the fifteenth starts row 2; four rows are repositioned at the end.
    /// </summary>
    void DisplayItemList(UI_Popup_ItemDex popup, List<ItemData> dataList)
    {
        int rowIndex = 0;
        int columnIndex = 0;

        for (int i = 0; i < dataList.Count; i++)
        {
            int index = i;
            if (columnIndex == 7)
            {
                rowIndex++;
                columnIndex = 0;
            }
            UI_ItemList itemList = Instantiate(ResourceManager.Instance.GetUIResource("ItemList/UI_ItemList")).GetComponent<UI_ItemList>();
            itemList.SetUIParent(popup.arrHorizontalGrid[rowIndex].transform);

            ItemInfo itemInfo = DataManager.Instance.GetItemInfo(dataList[index].id);
            // One star per item level.
            for (int j = 0; j < itemInfo.item_level; j++)
            {
                itemList.arrStarObject[j].SetActive(true);
            }
            // The upgrade mark shows only when the amount is exactly 25 at level 0, 50 at level 1
            // or 75 at level 2.
            if ((itemInfo.item_level == 0 && itemInfo.item_amount == 25) || (itemInfo.item_level == 1 && itemInfo.item_amount == 50) || (itemInfo.item_level == 2 && itemInfo.item_amount == 75))
            {
                itemList.itemUpgradeSprite.SetActive(true);
            }

            itemList.stackLabel.text = itemInfo.item_amount.ToString();
            itemList.itemThumbnailSprite.spriteName = dataList[index].res_name;
            if (itemInfo.item_new == 1)
            {
                itemList.newLabelObject.SetActive(true);
            }
            // Items never obtained (level 0 with amount 0) are drawn black and get no click
            // handler.
            if (itemInfo.item_level == 0 && itemInfo.item_amount == 0)
            {
                itemList.itemThumbnailSprite.color = Color.black;
            }
            else
            {
                itemList.itemBtn.onClick.Add(new EventDelegate(() =>
                {
                    EventManager.Instance.onPlaySound(4);
                    itemList.newLabelObject.SetActive(false);
                    popup.itemInfo.Show();
                    popup.itemInfo.Init(dataList[index], itemList);
                }));
            }

            columnIndex++;
        }
        popup.arrHorizontalGrid[0].Reposition();
        popup.arrHorizontalGrid[1].Reposition();
        popup.arrHorizontalGrid[2].Reposition();
        popup.arrHorizontalGrid[3].Reposition();
        popup.verticalGrid.Reposition();
        // A full garbage collection runs after each page is built.
        GC.Collect();
    }

    /// <summary>
    /// Always takes child 0: moving an item under ui_LobbyMenu removes it from the grid, so the
    /// next item becomes child 0, and childCount was read before the loop.
    /// </summary>
    void GridClear(UI_Popup_ItemDex popup)
    {
        for (int i = 0; i < 4; i++)
        {
            int index1 = i;
            int childCount = popup.arrHorizontalGrid[index1].transform.childCount;
            for (int index2 = 0; index2 < childCount; index2++)
            {
                UI_ItemList itemList = popup.arrHorizontalGrid[index1].GetChild(0).GetComponent<UI_ItemList>();
                itemList.SetUIParent(ui_LobbyMenu.transform);
                itemList.Close();
            }
            popup.arrHorizontalGrid[index1].Reposition();
        }
        popup.verticalGrid.Reposition();
    }

    #endregion

    #region RandomBoxPopup
    /// <summary>
    /// Subscribed to onRefreshGoods while the box popup is open; ui_RandomBox is null at all other
    /// times. Lock 0 covers the single box below 300 diamonds, and lock 1 the ten-box below 2700.
    /// </summary>
    void RefreshRandomBoxPopup()
    {
        if (ui_RandomBox != null)
        {
            if (DataManager.Instance.userInfo.diamond_amount >= 300)
            {
                ui_RandomBox.lockObject[0].SetActive(false);
            }
            else
            {
                ui_RandomBox.lockObject[0].SetActive(true);
            }

            if (DataManager.Instance.userInfo.diamond_amount >= 300 * 9)
            {
                ui_RandomBox.lockObject[1].SetActive(false);
            }
            else
            {
                ui_RandomBox.lockObject[1].SetActive(true);
            }
        }
    }
    #endregion

    #region AchievementPopup
    /// <summary>
    /// Adds entries 8 to 11 first on a green background, then entries 0 to 7, so the grid lists
    /// them in that order after Reposition.
    /// </summary>
    void AchievementListConnect(UI_Popup_Achievement popup)
    {
        //complete rewarded achievement
        for (int index = 8; index < 8 + 4; index++)
        {
            UI_Bind_AchievementList achievementList = Instantiate(ResourceManager.Instance.GetUIResource("Achievements/UI_AchievementList")).GetComponent<UI_Bind_AchievementList>();
            achievementList.SetUIParent(popup.achieveGrid.transform);
            achievementList.BgSprite.color = new Color(0f, 1f, (float)9 / 255);
            achievementList.Init(DataManager.Instance.GetCurrentAchievementData(index));
        }

        //incomplete achievement
        for (int index = 0; index < 8; index++)
        {
            UI_Bind_AchievementList achievementList = Instantiate(ResourceManager.Instance.GetUIResource("Achievements/UI_AchievementList")).GetComponent<UI_Bind_AchievementList>();
            achievementList.SetUIParent(popup.achieveGrid.transform);
            achievementList.Init(DataManager.Instance.GetCurrentAchievementData(index));
        }

        popup.achieveGrid.Reposition();
    }

    #endregion

    #region skillConstruct

    //RefreshSkillUseList
    public void BindSkillButton()
    {
        // Reloads the four equipped skill ids from user info on every Init. The loop below needs
        // arrSkillButtonObject to have no more than four entries.
        UserInfo info = DataManager.Instance.userInfo;
        arrEquipSkill[0] = info.equip_skill_1;
        arrEquipSkill[1] = info.equip_skill_2;
        arrEquipSkill[2] = info.equip_skill_3;
        arrEquipSkill[3] = info.equip_skill_4;

        for (int i = 0; i < ui_Outcastle.arrSkillButtonObject.Length; i++)
        {
            int index = i;
            ui_Outcastle.arrSkillButtonObject[index].GetComponent<UI_Bind_SkillButton>().Init(arrEquipSkill[index]);
        }
    }

    #endregion

    #region Build

    // return the buildObject for select
    void ReturnBuildObject()
    {
        // Needs a selected build object. It takes one count of that object's unit id off the unit
        // list, returns the object and clears the selection.
        DeleteUnitByDictionary(selectBuildObject.GetComponent<BuildObject>().id);
        selectBuildObject.GetComponent<BuildObject>().ReturnBuildObject();
        selectBuildObject = null;
    }

    #region BindUnitCount
    //refresh unit list and spawnRate
    void AddUnitByDictionary(int id)
    {
        // dicUnitList counts units per id. A known id raises the count and updates every row with
        // that id; a new id gets a count of 1 and a new row from the UI_UnitList prefab.
        if (dicUnitList.ContainsKey(id))
        {
            dicUnitList[id]++;
            for (int i = 0; i < ui_Incastle.unitGrid.transform.childCount; i++)
            {
                UI_Bind_UnitList buList = ui_Incastle.unitGrid.transform.GetChild(i).GetComponent<UI_Bind_UnitList>();
                if (buList.id == id)
                {
                    buList.valueChange(dicUnitList[id]);
                }
            }
        }
        else
        {
            dicUnitList.Add(id, 1);
            UI_Bind_UnitList unitList = Instantiate(ResourceManager.Instance.GetUIResource("UI_UnitList")).GetComponent<UI_Bind_UnitList>();
            unitList.Init(id);
            unitList.SetUIParent(ui_Incastle.unitGrid.transform);
            unitList.transform.localPosition = Vector3.zero;
        }

        #region Cost Up
        // Each added unit raises that mannequin button's cost. onMannequinCost is invoked here
        // without a null check, so it must have a listener by now.
        ui_Incastle.arrManneBtn[id].AddCost();
        EventManager.Instance.onMannequinCost(arrJewels);
        #endregion

        RefreshUnitList();
    }

    void RefreshUnitList()
    {
        // With three or fewer rows, the scroll view is reset to its start.
        ui_Incastle.unitGrid.GetComponent<UIGrid>().Reposition();
        ui_Incastle.unitGrid.transform.parent.GetComponent<UIPanel>().Refresh();
        if (ui_Incastle.unitGrid.transform.childCount <= 3)
        {
            ui_Incastle.unitGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    void ClearUnitList()
    {
        // The loop ends only because each destroy call removes child 0 from the grid at once, so
        // childCount falls.
        while (ui_Incastle.unitGrid.transform.childCount > 0)
        {
            NGUITools.Destroy(ui_Incastle.unitGrid.transform.GetChild(0).gameObject);
        }
    }

    void DeleteUnitByDictionary(int id)
    {
        // Ids not in the dictionary are ignored. The first matching row shows the lowered count,
        // and the entry is removed when it reaches 0.
        if (dicUnitList.ContainsKey(id))
        {
            dicUnitList[id]--;
            for (int i = 0; i < ui_Incastle.unitGrid.transform.childCount; i++)
            {
                UI_Bind_UnitList buList = ui_Incastle.unitGrid.transform.GetChild(i).GetComponent<UI_Bind_UnitList>();
                if (buList.id == id)
                {
                    buList.valueChange(dicUnitList[id]);
                    break;
                }
            }
            if (dicUnitList[id] == 0)
                dicUnitList.Remove(id);

            RefreshUnitList();
        }
    }
    #endregion

    //tab and jewel —> init character
    public void BindCharacterButton()
    {
        //reset position
        if (arrCharacterTabIndex[0] == 1)
        {
            // Any category left on its second character page (index 1) is opened and toggled back
            // to page 0; arrCharacterTabIndex[k] belongs to in-castle tab k + 1. Tab 0 is shown
            // last.
            IncastleTabChange(1);
            IncastleCharacterTabChange();
        }
        if (arrCharacterTabIndex[1] == 1)
        {
            IncastleTabChange(2);
            IncastleCharacterTabChange();
        }
        if (arrCharacterTabIndex[2] == 1)
        {
            IncastleTabChange(3);
            IncastleCharacterTabChange();
        }
        if (arrCharacterTabIndex[3] == 1)
        {
            IncastleTabChange(4);
            IncastleCharacterTabChange();
        }
        IncastleTabChange(0);

        // The jewel box price is 150 reduced by skill calculation 21 as a percent: a value of 20
        // gives 1 - 0.2 = 0.8 and a price of 120.
        float costRate = 1f - (DataManager.Instance.GetSkillCalculateValueByInt(21) / 100f);

        for (int i = 0; i < 4; i++)
        {
            int index = i;
            ui_Incastle.arrJewelBtn[index].Init(150f * costRate, index);
            // Cleared before adding because this runs at every Init, and handlers would otherwise
            // pile up on the same button.
            ui_Incastle.arrJewelBtn[index].button.onClick.Clear();

            #region JewelButton
            //jewel order button
            ui_Incastle.arrJewelBtn[index].button.onClick.Add(new EventDelegate(() =>
            {
                // A purchase spends coin and raises that jewel's box level, which GoodsPerSecond
                // turns into 5 jewels a second per level. The labels refresh even when coin is
                // short.
                if (coin >= ui_Incastle.arrJewelBtn[index].cost)
                {
                    coin -= ui_Incastle.arrJewelBtn[index].cost;
                    if (dicJewelBox.ContainsKey(index))
                        dicJewelBox[index] += 1;
                    else
                        dicJewelBox.Add(index, 1);
                    ui_Incastle.arrJewelBtn[index].LevelUp();
                    EventManager.Instance.onPlaySound(3);
                }
                RefreshIngameGoods();
            }));
            #endregion
        }

        for (int i = 0; i < ui_Incastle.arrManneBtn.Length; i++)
        {
            int index = i;
            // Mannequin button i is set up from unit data id i.
            ui_Incastle.arrManneBtn[index].Init(DataManager.Instance.GetUnitData(index));
        }
    }

    #region IncastleTabChange
    //tab change
    public void IncastleTabChange(int index)
    {
        // Hides the previous tab before showing the new one and tints the background per tab. An
        // index outside 0 to 4 switches the tab but keeps the old tint.
        ui_Incastle.arrTab[inCastleTabIndex].SetActive(false);
        ui_Incastle.arrTab[index].SetActive(true);
        inCastleTabIndex = index;
        switch (index)
        {
            case 0:
                ui_Incastle.BgSprite.color = new Color(1, 1, 0.67f); //default
                break;
            case 1:
                ui_Incastle.BgSprite.color = new Color(0.78f, 0.61f, 0.54f);
                break;
            case 2:
                ui_Incastle.BgSprite.color = new Color(0.8f, 0.95f, 1);
                break;
            case 3:
                ui_Incastle.BgSprite.color = new Color(0.76f, 0.76f, 0.76f);
                break;
            case 4:
                ui_Incastle.BgSprite.color = new Color(0.76f, 1, 0.75f);
                break;
        }
    }

    //character tab change
    public void IncastleCharacterTabChange()
    {
        // Flips the current tab's character page between 0 and 1, hiding the old page first. On
        // tab 0 it does nothing.
        switch (inCastleTabIndex)
        {
            case 1:
                {
                    ui_Incastle.arrCharacterTab1[arrCharacterTabIndex[0]].SetActive(false);
                    if (arrCharacterTabIndex[0] == 0)
                        arrCharacterTabIndex[0] = 1;
                    else
                        arrCharacterTabIndex[0] = 0;
                    ui_Incastle.arrCharacterTab1[arrCharacterTabIndex[0]].SetActive(true);
                }
                break;
            case 2:
                {
                    ui_Incastle.arrCharacterTab2[arrCharacterTabIndex[1]].SetActive(false);
                    if (arrCharacterTabIndex[1] == 0)
                        arrCharacterTabIndex[1] = 1;
                    else
                        arrCharacterTabIndex[1] = 0;
                    ui_Incastle.arrCharacterTab2[arrCharacterTabIndex[1]].SetActive(true);
                }
                break;
            case 3:
                {
                    ui_Incastle.arrCharacterTab3[arrCharacterTabIndex[2]].SetActive(false);
                    if (arrCharacterTabIndex[2] == 0)
                        arrCharacterTabIndex[2] = 1;
                    else
                        arrCharacterTabIndex[2] = 0;
                    ui_Incastle.arrCharacterTab3[arrCharacterTabIndex[2]].SetActive(true);
                }
                break;
            case 4:
                {
                    ui_Incastle.arrCharacterTab4[arrCharacterTabIndex[3]].SetActive(false);
                    if (arrCharacterTabIndex[3] == 0)
                        arrCharacterTabIndex[3] = 1;
                    else
                        arrCharacterTabIndex[3] = 0;
                    ui_Incastle.arrCharacterTab4[arrCharacterTabIndex[3]].SetActive(true);
                }
                break;
        }
    }

    #endregion

    #endregion

    #region Ingame

    public void RefreshIngameUI()
    {
        // Puts the match view back to its start: out-castle view at x = 20 and both HP bars full.
        outCastleCameraPosition = new Vector3(20f, 0f, -10f);
        isInCastleView = false;
        Camera.main.transform.position = outCastleCameraPosition;
        ui_Outcastle.Show();
        ui_Incastle.Hide();
        RefreshHpBar(0, 1);
        RefreshHpBar(1, 1);
    }

    public void ShowThemePopup()
    {
        // Freezes time with timeScale 0 until closed, when speed is restored from isFast. Only the
        // themes flagged by InEnemySpawnList are shown.
        UI_Popup_StageThemeInfo popup = Instantiate(ResourceManager.Instance.GetUIResource("GamePop/UI_Popup_StageThemeInfo")).GetComponent<UI_Popup_StageThemeInfo>();
        popup.SetUIParent(ui_Ingame.transform);
        popup.transform.localPosition = Vector3.zero;
        Time.timeScale = 0f;

        popup.closeBtn.onClick.Add(new EventDelegate(() =>
        {
            if (isFast)
                Time.timeScale = 2f;
            else
                Time.timeScale = 1f;
            popup.PlayAnimation("UI_DisappearUP");
        }));

        if (arrSpawnTheme[0] == 1)
        {
            popup.themeObject[0].SetActive(true);
        }
        if (arrSpawnTheme[1] == 1)
        {
            popup.themeObject[1].SetActive(true);
        }
        if (arrSpawnTheme[2] == 1)
        {
            popup.themeObject[2].SetActive(true);
        }
        if (arrSpawnTheme[3] == 1)
        {
            popup.themeObject[3].SetActive(true);
        }
        popup.themeTable.Reposition();
        popup.PlayAnimationByTimeZero("UI_StageResult");
    }

    /// <summary>
    /// Rewards and records a NORMAL clear. It uses stageCount, the stage picked in the lobby, not
    /// normalModeStageCount.
    /// </summary>
    public void ShowStageClearPopup()
    {
        EventManager.Instance.onPlaySound(62);
        DataManager.Instance.DailyCheck();

        UI_Popup_StageClear popup = Instantiate(ResourceManager.Instance.GetUIResource("GamePop/UI_Popup_StageClear")).GetComponent<UI_Popup_StageClear>();
        ui_Ingame.warningSprite.GetComponent<Animation>().Stop();
        popup.SetUIParent(ui_Ingame.transform);
        popup.clearLabel.text = string.Format("{0} 스테이지\n클리어", stageCount);

        List<StageRewardData> rewardData = DataManager.Instance.GetDataList<StageRewardData>();
        // Up to stage 100, the reward comes from the StageRewardData row for the stage. Past it,
        // the reward is 7000 + 200 per stage over 100, so stage 105 pays 8000.
        if (stageCount <= 100)
        {
            rewardCrystal = rewardData.Find(x => x.stage_level == stageCount).reward_amount;
        }
        else
        {
            rewardCrystal = 7000 + (stageCount - 100) * 200;
        }

        popup.getCrystalLabel.text = string.Format("{0:###,###,##0}", rewardCrystal);
        popup.crystalTable.Reposition();
        DataManager.Instance.userInfo.crystal_amount += rewardCrystal;
        DataManager.Instance.PlusAchievementInfoValue(3, rewardCrystal);
        // Achievement value 7 rises only when isUseSkill stayed false, and Update sets that flag
        // on every cast; the colony and boss clears follow the same rule.
        if (isUseSkill == false)
        {
            DataManager.Instance.PlusAchievementInfoValue(7, 1);
        }
        // A new best updates best_stage, reports the score and moves stageCount on, so the lobby
        // opens on the next stage.
        if (stageCount > DataManager.Instance.userInfo.best_stage)
        {

            DataManager.Instance.userInfo.best_stage = stageCount;
            Social.ReportScore(stageCount, "LEADERBOARD_ID_PLACEHOLDER", (result) =>
            {
                Debug.LogFormat("ReportScore : {0}, {1}", DataManager.Instance.userInfo.best_stage, result);
            });
            DataManager.Instance.PlusAchievementInfoValue(5, 1);
            if (stageCount == 100)
            {
                FirebaseAnalytics.LogEvent("EVENT_100_STAGE_CLEAR");
            }
            stageCount++;
            FirebaseAnalytics.LogEvent("EVENT_STAGE_CLEAR");
        }
        DataManager.Instance.PlusAchievementInfoValue(8, 1);
        // Rewards, best stage and achievement values are saved together before the popup can be
        // closed.
        DataManager.Instance.SaveInfo();
        popup.toLobbyButton.onClick.Add(new EventDelegate(() =>
        {
            popup.Close();
            ShowLobby();
        }));
    }

    public void ShowStageFailPopup()
    {
        EventManager.Instance.onPlaySound(63);
        UI_Popup_StageFail popup = Instantiate(ResourceManager.Instance.GetUIResource("GamePop/UI_Popup_StageFail")).GetComponent<UI_Popup_StageFail>();
        ui_Ingame.warningSprite.GetComponent<Animation>().Stop();
        popup.SetUIParent(ui_Ingame.transform);

        // Logs the failed stage level as fail_level; there is no reward and no save.
        FirebaseAnalytics.LogEvent("EVENT_STAGE_FAILURE", "fail_level", normalModeStageCount);
        popup.toLobbyButton.onClick.Add(new EventDelegate(() =>
        {
            popup.Close();
            ShowLobby();
        }));
    }

    public void ShowColonyClearPopup()
    {
        EventManager.Instance.onPlaySound(62);

        UI_Popup_ColonyClear popup = Instantiate(ResourceManager.Instance.GetUIResource("Colony/UI_Popup_ColonyClear")).GetComponent<UI_Popup_ColonyClear>();
        ui_Ingame.warningSprite.GetComponent<Animation>().Stop();
        popup.SetUIParent(ui_Ingame.transform);

        // reward_kinds picks the tab: 0 raises the per-minute crystal rate used by
        // GetColonyCrystal and the offline payout in Start; 1 shows the unit whose id is
        // reward_value; 2 shows the skill at list position reward_value. Only kind 0 changes a
        // user value here.
        ColonyData colonyData = DataManager.Instance.GetColonyData(colonyNumber);
        switch (colonyData.reward_kinds)
        {
            case 0:
                popup.arrTab[0].SetActive(true);
                popup.crystalReward.text = string.Format("60초당\n수정 {0} 생산", colonyData.reward_value);
                DataManager.Instance.userInfo.colony_reward_minutePerCrystal += colonyData.reward_value;
                break;
            case 1:
                popup.arrTab[1].SetActive(true);
                UnitData unitData = DataManager.Instance.GetUnitData(colonyData.reward_value);
                popup.charaSprite.spriteName = unitData.res_name;
                popup.charaName.text = unitData.name;
                break;
            case 2:
                popup.arrTab[2].SetActive(true);
                SkillData skillData = DataManager.Instance.GetDataList<SkillData>()[colonyData.reward_value];
                popup.skillSprite.spriteName = skillData.res_name;
                popup.skillName.text = skillData.name;
                break;
        }
        if (isUseSkill == false)
        {
            DataManager.Instance.PlusAchievementInfoValue(7, 1);
        }

        // Marks the colony cleared and tells its lobby button before everything is saved.
        DataManager.Instance.GetColonyInfo(colonyNumber).colony_clear_state = 1;
        EventManager.Instance.onColonyButtonStateChange(colonyNumber);
        DataManager.Instance.PlusAchievementInfoValue(4, 1);
        DataManager.Instance.SaveInfo();

        popup.toLobbyButton.onClick.Add(new EventDelegate(() =>
        {
            popup.Close();
            ShowLobby();
        }));
    }

    public void ShowColonyFailPopup()
    {
        EventManager.Instance.onPlaySound(63);
        UI_Popup_StageFail popup = Instantiate(ResourceManager.Instance.GetUIResource("GamePop/UI_Popup_StageFail")).GetComponent<UI_Popup_StageFail>();
        ui_Ingame.warningSprite.GetComponent<Animation>().Stop();
        popup.SetUIParent(ui_Ingame.transform);
        popup.toLobbyButton.onClick.Add(new EventDelegate(() =>
        {
            popup.Close();
            ShowLobby();
        }));
    }

    /// <summary>
    /// Rewards a boss clear. The daily boss kill count decides the diamond amount and the item
    /// roll, and the restart button starts the same difficulty again.
    /// </summary>
    public void ShowSynevanClearPopup()
    {
        EventManager.Instance.onPlaySound(62);
        DataManager.Instance.DailyCheck();

        UI_Popup_SynevanClear popup = Instantiate(ResourceManager.Instance.GetUIResource("Synevan/UI_Popup_SynevanClear")).GetComponent<UI_Popup_SynevanClear>();
        popup.SetUIParent(ui_Ingame.transform);
        // Boss unit data ids are bossTheme + 200.
        popup.bossNameLabel.text = DataManager.Instance.GetUnitData(bossTheme + 200).name;
        List<SynevanData> synevanDatas = DataManager.Instance.GetDataList<SynevanData>();

        int rand = 0;
        // The first three boss wins of the day pay double diamonds and roll 1 to 50 instead of 1
        // to 100, which doubles the drop chance: a reward_item_gain_persentage of 10 passes 10 of
        // 50 rolls (20%) instead of 10 of 100.
        if (DataManager.Instance.userInfo.daily_boss_kill_count < 3)
        {
            DataManager.Instance.userInfo.daily_boss_kill_count++;
            popup.dailyReward.SetActive(true);
            rand = UnityEngine.Random.Range(1, 50 + 1);
            popup.diamondLabel.text = (synevanDatas[bossDifficulty].reward_diamond * 2).ToString();
            DataManager.Instance.userInfo.diamond_amount += synevanDatas[bossDifficulty].reward_diamond * 2;
        }
        else
        {
            rand = UnityEngine.Random.Range(1, 100 + 1);
            popup.diamondLabel.text = synevanDatas[bossDifficulty].reward_diamond.ToString();
            DataManager.Instance.userInfo.diamond_amount += synevanDatas[bossDifficulty].reward_diamond;
        }


        //item drop
        if (synevanDatas[bossDifficulty].reward_item_gain_persentage >= rand)
        {
            // An empty drop list gives no item even after a winning roll. The chosen number
            // indexes the ItemData list, and that item's amount rises with its new mark set.
            List<int> dropItemNumber = DataManager.Instance.GetDropItemList(bossTheme);
            if (dropItemNumber.Count != 0)
            {
                int itemRand = UnityEngine.Random.Range(0, dropItemNumber.Count);
                ItemData dropItemData = DataManager.Instance.GetDataList<ItemData>()[dropItemNumber[itemRand]];
                popup.itemSprite.spriteName = dropItemData.res_name;
                popup.itemObject.SetActive(true);
                popup.rewardTable.Reposition();
                var itemInfo = DataManager.Instance.GetItemInfo(dropItemData.id);
                itemInfo.item_amount++;
                itemInfo.item_new = 1;
            }
        }
        DataManager.Instance.PlusAchievementInfoValue(6, 1);
        DataManager.Instance.PlusAchievementInfoValue(11, 1);
        if (isUseSkill == false)
        {
            DataManager.Instance.PlusAchievementInfoValue(7, 1);
        }

        if (bossDifficulty == 0)
        {
            FirebaseAnalytics.LogEvent("EVENT_SYNEVAN_EASY_CLEAR");
        }
        else if (bossDifficulty == 1)
        {
            FirebaseAnalytics.LogEvent("EVENT_SYNEVAN_NORMAL_CLEAR");
        }
        else
        {
            FirebaseAnalytics.LogEvent("EVENT_SYNEVAN_HARD_CLEAR");
        }

        DataManager.Instance.SaveInfo();
        // Restart clears the field through onReturn, resets the view and turret, then runs Init
        // with the same difficulty. The old boss stays in arrObject[1] and has its animation
        // reset.
        popup.restartBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onReturn();
            RefreshIngameUI();
            turret.ResetAngle();
            popup.Close();
            Init(eGameMode.SYNEVAN, bossDifficulty);
            arrObject[1].GetComponent<BossObject>().AnimationReset();
        }));
        popup.toLobbyBtn.onClick.Add(new EventDelegate(() =>
        {
            // Leaving destroys the boss, so the next SYNEVAN start depends on SetBoss supplying a
            // new one.
            Destroy(arrObject[1].gameObject);
            popup.Close();
            ShowLobby();
        }));
    }

    public void ShowSynevanFailPopup()
    {
        EventManager.Instance.onPlaySound(63);
        // Same day-key check as the boss lobby button, so a loss on a new day also resets the
        // daily info.
        int day = int.Parse(string.Format("{0}{1:00}{2:00}", System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day));
        if(day != DataManager.Instance.userInfo.daily_checker)
        {
            DataManager.Instance.userInfo.daily_checker = day;
            DataManager.Instance.ResetDailyUserInfo();
        }
        UI_Popup_SynevanFail popup = Instantiate(ResourceManager.Instance.GetUIResource("Synevan/UI_Popup_SynevanFail")).GetComponent<UI_Popup_SynevanFail>();
        popup.SetUIParent(ui_Ingame.transform);
        popup.bossNameLabel.text = DataManager.Instance.GetUnitData(bossTheme + 200).name;
        popup.failLabel.text = string.Format("{0}에게\n성을 지키지 못 했습니다.", popup.bossNameLabel.text);
        popup.restartBtn.onClick.Add(new EventDelegate(() =>
        {
            EventManager.Instance.onReturn();
            RefreshIngameUI();
            popup.Close();
            Init(eGameMode.SYNEVAN, bossDifficulty);
            arrObject[1].GetComponent<BossObject>().AnimationReset();
        }));
        popup.toLobbyBtn.onClick.Add(new EventDelegate(() =>
        {
            Destroy(arrObject[1].gameObject);
            popup.Close();
            ShowLobby();
        }));
    }

    public void ShowLobby()
    {
        // Returns to the lobby from any result popup or a give-up. It sets speed to 1, resets the
        // view, HP bars, player castle and turret, redraws labels and restarts the lobby animation
        // loop that Init stopped.
        if (EventManager.Instance.onReturn != null)
            EventManager.Instance.onReturn();
        EventManager.Instance.onPlaySound(0);
        EventManager.Instance.onPlaySound(5);
        Time.timeScale = 1f;
        RefreshMark();
        RefreshIngameUI();
        ui_Ingame.Hide();
        ui_Lobby.Show();
        ChangeStageLabel();
        RefreshGoods();
        arrObject[0].AnimationReset();
        turret.ResetAngle();
        lobbyAnimRoutine = StartCoroutine(LobbyAnimImpl());
    }

    /// <summary>
    /// While a match runs, handles the spawn tick, fallen-side animations, camera drag, building,
    /// skill casting, the enemy warning and buff icon timeouts. In the lobby it drags the skill
    /// icon. The cloud scroll and the Android back key run in both states.
    /// </summary>
    private void Update()
    {
        if (isPlayingGame == true)
        {
            mySpawnTimer += Time.deltaTime;
            if (nuclearTimer < 11f)
                nuclearTimer += Time.deltaTime;
            // Every 11 seconds, allies spawn and, outside SYNEVAN, one enemy stream is added. At
            // stage 150 the first tick adds 3 (base, 50, 100), the second 2 (base, 120) and the
            // third 1; later ticks add 1. maxEnemyCount still bounds every call.
            if (mySpawnTimer > 11f)
            {
                mySpawnTimer = 0f;
                SpawnAllyUnit();
                if (gameMode != eGameMode.SYNEVAN)
                {
                    AddEnemy();
                    if (isAddEnemyFirst == true)
                    {
                        if (normalModeStageCount >= 50)
                        {
                            AddEnemy();
                        }
                        if (normalModeStageCount >= 100)
                        {
                            AddEnemy();
                        }
                        if (normalModeStageCount >= 200)
                        {
                            AddEnemy();
                        }
                        if (normalModeStageCount >= 500)
                        {
                            AddEnemy();
                        }
                        isAddEnemyFirst = false;
                        isAddEnemySecond = true;
                    }
                    else if (isAddEnemySecond == true)
                    {
                        isAddEnemySecond = false;
                        isAddEnemyThird = true;
                        if (normalModeStageCount >= 120)
                        {
                            AddEnemy();
                        }
                        if (normalModeStageCount >= 300)
                        {
                            AddEnemy();
                        }
                    }
                    else if (isAddEnemyThird == true)
                    {
                        isAddEnemyThird = false;
                        if (normalModeStageCount >= 320)
                        {
                            AddEnemy();
                        }
                        if (normalModeStageCount >= 650)
                        {
                            AddEnemy();
                        }
                    }
                }
            }

            // Counts down from 10; during the last second before the tick it shows 0.
            ui_Ingame.timerLabel.text = (10 - Mathf.FloorToInt(mySpawnTimer)).ToString();

            // Plays break animations every frame while a side is at 0 HP or below; EndGame is not
            // called from here.
            if (arrObject[0].hp <= 0 || arrObject[1].hp <= 0)
            {
                if (arrObject[0].hp <= 0)
                {
                    arrObject[0].GetComponent<Castle>().PlayCastleBreakAnimation();
                }

                if (arrObject[1].hp <= 0)
                {
                    if (gameMode == eGameMode.SYNEVAN)
                    {
                        arrObject[1].GetComponent<BossObject>().Die();
                    }
                    else
                    {
                        arrObject[1].GetComponent<Castle>().PlayCastleBreakAnimation();
                    }
                }
            }

            // Dragging works only in the out-castle view and outside SYNEVAN, and a drag cannot
            // start while time is frozen.
            if (isInCastleView == false && gameMode != eGameMode.SYNEVAN)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    outCastleCameraXPos = Camera.main.ScreenToViewportPoint(Input.mousePosition).x; //점이 움직인 거리? 스크린 끝부터 땅까지의 거리?
                    moveX = Camera.main.transform.position.x;                                       //현재 보는 위치가 (음수가 됨)
                    if (Time.timeScale > 0f)
                        isCameraMove = true;
                }

                if (Input.GetMouseButtonUp(0))
                {
                    isCameraMove = false;
                }

                if (isCameraMove && isPositionSkill == false)
                {
                    Vector3 mouse = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                    float mouseX = outCastleCameraXPos - mouse.x;
                    // Dragging left by 0.2 of the screen from a start x of 20 moves the camera to
                    // 20 + 0.2 * 15 = 23; x stays within 20 to 33.35.
                    outCastleCameraPosition.x = Mathf.Clamp(moveX + mouseX * 15f, 20f, 33.35f);
                    Camera.main.transform.position = outCastleCameraPosition;
                }
            }

            #region build mannequin
            // A press first raycasts from the UI camera in 3D for buttons. Only when that finds
            // nothing does it raycast from the main camera in 2D on layer 8 for build objects.
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = UICamera.mainCamera.ScreenPointToRay(Input.mousePosition);
                Physics.Raycast(ray, out hit);
                if (hit.collider != null)
                {
                    // Any UI hit deselects the current build object.
                    if (selectBuildObject != null)
                    {
                        selectBuildObject.GetComponent<BuildObject>().DeselectBuildObject();
                    }
                    //button check
                    if (hit.collider.name == "Chara_btn" && pressBtn == false)
                    {
                        // pressBtn stops another button press from acting until release clears it.
                        // A buildable mannequin button takes a build object from the pool, and the
                        // object follows the pointer until release.
                        UI_Bind_MannequinButton mannequinButton = hit.collider.GetComponent<UI_Bind_MannequinButton>();
                        pressBtn = true;

                        if (mannequinButton.BuildableMannequin() == true)
                        {
                            EventManager.Instance.onPlaySound(2);
                            establishManequin = ObjectPool.Instance.GetBuildObject("mannequin").GetComponent<BuildObject>();

                            establishManequin.Init(mannequinButton.id);
                        }
                    }
                    else if (hit.collider.name == "Skill_btn" && pressBtn == false)
                    {
                        pressBtn = true;
                        UI_Bind_SkillButton skillBtn = hit.collider.GetComponent<UI_Bind_SkillButton>();
                        usingSkillId = skillBtn.id;
                        usingSkillCost = skillBtn.cost;

                        // A skill needs an equipped id (not -1) and enough coin at press time.
                        if (usingSkillId != -1 && coin >= usingSkillCost)
                        {
                            if (skillBtn.isImmediately)
                            {
                                // Id 10 also needs the 10 second cooldown and resets it when cast.
                                if (usingSkillId == 10)
                                {
                                    if (nuclearTimer >= 10f)
                                    {
                                        coin -= usingSkillCost;
                                        nuclearTimer = 0f;
                                        skillSelector.UseSkill(usingSkillId, Vector3.zero);
                                        isUseSkill = true;
                                    }
                                }
                                else
                                {
                                    // Id 4 is cast without spending coin. Ids 2 and 8 each roll
                                    // for half price against item calculations 34 and 40; integer
                                    // division turns a cost of 75 into 37.
                                    if (usingSkillId != 4)
                                    {
                                        if (usingSkillId == 2)
                                        {
                                            float rand = UnityEngine.Random.Range(0.1f, 100.1f);
                                            if (rand < DataManager.Instance.GetItemCalculateValue(34))
                                            {
                                                usingSkillCost /= 2;
                                            }
                                        }
                                        if (usingSkillId == 8)
                                        {
                                            float rand = UnityEngine.Random.Range(0.1f, 100.1f);
                                            if (rand < DataManager.Instance.GetItemCalculateValue(40))
                                            {
                                                usingSkillCost /= 2;
                                            }
                                        }
                                        coin -= usingSkillCost;
                                    }
                                    skillSelector.UseSkill(usingSkillId, Vector3.zero);
                                    isUseSkill = true;
                                }
                                // Pushes the new coin to skill cost listeners without redrawing
                                // the coin label.
                                EventManager.Instance.onSkillCost(coin);
                            }
                            else
                            {
                                // Other skills are aimed: the cost is charged on release if the
                                // pointer is in the valid area.
                                isPositionSkill = true;
                            }
                        }
                    }
                }
                else
                {
                    ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    hit2d = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, layerMask);
                    if (hit2d.collider != null)
                    {
                        // A build_object hit selects that object and build_delete returns the
                        // selected one. Anything else on layer 8, or a miss, clears the selection.
                        if (hit2d.collider.CompareTag("build_object"))
                        {
                            EventManager.Instance.onPlaySound(2);
                            if (selectBuildObject != null)
                            {
                                selectBuildObject.GetComponent<BuildObject>().DeselectBuildObject();
                            }
                            selectBuildObject = hit2d.collider.gameObject;
                            selectBuildObject.GetComponent<BuildObject>().SelectBuildObject();
                        }
                        else if (hit2d.collider.CompareTag("build_delete"))
                        {
                            EventManager.Instance.onPlaySound(14);
                            ReturnBuildObject();
                        }
                        else
                        {
                            if (selectBuildObject != null)
                            {
                                selectBuildObject.GetComponent<BuildObject>().DeselectBuildObject();
                            }
                            selectBuildObject = null;
                        }
                    }
                    else
                    {
                        if (selectBuildObject != null)
                        {
                            selectBuildObject.GetComponent<BuildObject>().DeselectBuildObject();
                        }
                        selectBuildObject = null;
                    }
                }
            }

            if (Input.GetMouseButton(0))
            {
                if (establishManequin != null)
                {
                    maneVector = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // z is set equal to y, so mannequins lower on screen sit nearer the camera.
                    maneVector.z = maneVector.y;
                    establishManequin.transform.position = maneVector;
                }

                if (isPositionSkill)
                {
                    ui_Outcastle.setRange.SetActive(true);
                    ui_Outcastle.setRange.transform.position = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The valid area is the rectangle with skillUsePosition[0] at its top-left and
                    // skillUsePosition[1] at its bottom-right; its edges count for y but not for
                    // x.
                    if (mousePos.y >= skillUsePosition[1].transform.position.y && mousePos.y <= skillUsePosition[0].transform.position.y && mousePos.x > skillUsePosition[0].transform.position.x && mousePos.x < skillUsePosition[1].transform.position.x)
                    {
                        isSkillSet = true;
                        ui_Outcastle.setSprite.spriteName = "set";
                    }
                    else
                    {
                        isSkillSet = false;
                        ui_Outcastle.setSprite.spriteName = "notset";
                    }
                }
            }


            if (Input.GetMouseButtonUp(0))
            {
                pressBtn = false;
                if (establishManequin != null)
                {
                    // The dragged mannequin is placed wherever the pointer was released.
                    establishManequin.Establish();
                    establishManequin = null;
                }

                if (isPositionSkill)
                {
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Coin is charged at release with the cost read at press, without a new
                    // affordability check.
                    if (isSkillSet == true)
                    {
                        coin -= usingSkillCost;
                        skillSelector.UseSkill(usingSkillId, mousePos);
                        isUseSkill = true;
                    }

                    isPositionSkill = false;
                    ui_Outcastle.setRange.SetActive(false);
                }
            }
            #endregion
            if (gameMode != eGameMode.SYNEVAN)
            {
                // Shows the warning while anything on layers BT_ENEMY or ENEMYRANGE is in a 5x5 box
                // swept 10 units to the right from warningVector (x = 14).
                RaycastHit2D enemyHit = Physics2D.BoxCast(warningVector, Vector2.one * 5, 0, Vector2.right, 10f, 1 << (int)eLayer.BT_ENEMY | 1 << (int)eLayer.ENEMYRANGE);
                if (enemyHit == true)
                {
                    ui_Ingame.warningSprite.SetActive(true);
                }
                else
                {
                    ui_Ingame.warningSprite.SetActive(false);
                }
            }

            // Icons hide 10, 1.5 and 1 seconds after their Display method reset the timer; each
            // timer counts only while its icon is visible.
            if (ui_Ingame.attackUPObject.activeSelf == true)
            {
                reinforceTimer += Time.deltaTime;
                if (reinforceTimer >= 10f)
                    ui_Ingame.attackUPObject.SetActive(false);
            }
            if (ui_Ingame.repairObject.activeSelf == true)
            {
                repairTimer += Time.deltaTime;
                if (repairTimer >= 1.5f)
                    ui_Ingame.repairObject.SetActive(false);
            }
            if (ui_Ingame.downObject.activeSelf == true)
            {
                downTimer += Time.deltaTime;
                if (downTimer >= 1f)
                    ui_Ingame.downObject.SetActive(false);
            }
        }
        else
        {
            // Outside matches, the skill icon picked in the upgrade popup follows the pointer
            // until release.
            if (isSkillPress == true)
            {
                skillIconObject.transform.position = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            }
            if (Input.GetMouseButtonUp(0))
            {
                isSkillPress = false;
                if (skillIconObject != null)
                {
                    EventManager.Instance.onSkillChange();
                    skillIconObject.SetActive(false);
                    skillIconObject = null;
                }
            }
        }
        // The offset grows without bound; the texture's wrap mode decides how it tiles.
        cloudOffset += Time.deltaTime * 0.005f;
        cloud.sharedMaterial.SetTextureOffset("_MainTex", new Vector2(cloudOffset, 0f));
        #region Android Back
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey stays true each frame the key is held, so ui_Exit keeps a second popup from
            // opening.
            if (Input.GetKey(KeyCode.Escape) && ui_Exit == null)
            {
                // The id returned when sound pauses is kept so that the no button can resume the
                // same sound.
                int id = EventManager.Instance.onPauseSound();
                EventManager.Instance.onPlaySound(2);
                UI_Popup_Exit popup = Instantiate(ResourceManager.Instance.GetUIResource("UI_Popup_Exit")).GetComponent<UI_Popup_Exit>();
                popup.SetUIParent(ui_Lobby.transform.parent); // lobby is on androidSafeArea is on root
                ui_Exit = popup;
                // If time was already frozen, the no button leaves it frozen. Otherwise it
                // restores 2 only when x2 is on and a match is running, else 1.
                if (Time.timeScale == 0f)
                {
                    isTimeScaleByZero = true;
                }
                else
                {
                    isTimeScaleByZero = false;
                    Time.timeScale = 0f;
                }

                popup.noBtn.onClick.Add(new EventDelegate(() =>
                {
                    EventManager.Instance.onResumeSound(id);
                    EventManager.Instance.onPlaySound(5);
                    if (isTimeScaleByZero == false)
                    {
                        if (isFast == true && isPlayingGame == true)
                        {
                            Time.timeScale = 2f;
                        }
                        else
                        {
                            Time.timeScale = 1f;
                        }
                    }
                    ui_Exit = null;
                    popup.Close();
                }));

                popup.yesBtn.onClick.Add(new EventDelegate(() =>
                {
                    // Yes quits the application outright, without saving here.
                    Application.Quit();
                }));
            }
        }

        #endregion
    }

    /// <summary>
    /// Runs at the fixed physics step, where Time.deltaTime is the fixed step length. Holding minus
    /// or plus for over a second steps the stage once per fixed step, about 50 times a second at
    /// the default 0.02 step.
    /// </summary>
    private void FixedUpdate()
    {
        #region Index Controller
        if (isPrevPress)
        {
            prevPressedTime += Time.deltaTime;
            if (prevPressedTime > 1f)
            {
                if (stageCount != 1)
                {
                    stageCount--;
                    ChangeStageLabel();
                }
            }
        }
        else
        {
            prevPressedTime = 0f;
        }

        if (isNextPress)
        {
            nextPressedTime += Time.deltaTime;
            if (nextPressedTime > 1f)
            {
                if (stageCount <= DataManager.Instance.userInfo.best_stage)
                {
                    stageCount++;
                    ChangeStageLabel();
                }
            }
        }
        else
        {
            nextPressedTime = 0f;
        }

        // Holding the stage label for over a second opens the number pad, and it is opened again
        // at every fixed step while the hold continues.
        if (isStagePress)
        {
            stagePressedTime += Time.deltaTime;
            if (stagePressedTime > 1f)
            {
                androidKeyboard = TouchScreenKeyboard.Open(text, TouchScreenKeyboardType.NumberPad);
            }
        }
        else
        {
            // The reset happens here, one fixed step after release, so the stage button's click on
            // release still sees the held time above 1 and starts no stage.
            stagePressedTime = 0f;
        }
        #endregion

        #region android keyboard index get
        // When the pad reports Done, a number from 1 to best_stage + 1 becomes the stage. Anything
        // else, including text that is not a number, opens the stage select popup. Other statuses
        // keep androidKeyboard set.
        if (androidKeyboard != null)
        {
            if (androidKeyboard.status == TouchScreenKeyboard.Status.Done)
            {
                int num;
                if (int.TryParse(androidKeyboard.text, out num) && num >= 1 && num <= DataManager.Instance.userInfo.best_stage + 1)
                {
                    stageCount = num;
                    ChangeStageLabel();
                }
                else
                {
                    UI_Base popup = Instantiate(ResourceManager.Instance.GetUIResource("Lobby/UI_Popup_StageSelect"));
                    popup.SetUIParent(ui_Lobby.transform);
                }
                androidKeyboard = null;
            }
        }
        #endregion
    }
    #endregion
}
