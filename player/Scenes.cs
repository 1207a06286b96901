/*
 * Builds the game's scenes and prefabs as bare GameObject trees and registers them with Engine by
 * name. Register pairs each scene name with a builder and builds every prefab once while
 * Engine.CreatingAssets is set. Builders place objects with New, At, Box and Battle, then hand
 * each game script to Fill. Fill reads the script's public fields and calls Make for each unset
 * Unity-object field; Make creates a child placed by Parent and fills that child's game scripts in
 * turn. The lookup tables steer this: lengths sizes arrays, runtime skips fields, shown picks what
 * starts active, and extras and names add components and rename children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering;
using PelviNia.AndroidNativeAudio;

// The scenes and prefabs of the game as blank placeholders: each holds the components the code looks
// up, the children it finds by name, and a child for each Unity-object field the inspector would set.
public partial class GamePlayer
{
    /// <summary>
    /// Fill stops walking base types at the first type outside this assembly, Make only fills or
    /// reuses scripts from it, and Prefabs and Unit turn type names from the strings below into
    /// types through it.
    /// </summary>
    static readonly Assembly game = typeof(App).Assembly;

    // Array lengths the code indexes (by "Type.field" or field).
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        { "arrHpBar", 2 }, { "arrHpLabel", 2 }, { "arrManneBtn", 32 }, { "arrJewelBtn", 4 }, { "UI_InCastle.arrTabBtn", 5 },
        { "arrTabBtn", 4 }, { "arrCharacterTab1", 2 }, { "arrCharacterTab2", 2 }, { "arrCharacterTab3", 2 }, { "arrCharacterTab4", 2 },
        { "UI_InCastle.arrTab", 5 }, { "UI_Popup_ColonyClear.arrTab", 3 }, { "arrTab", 2 }, { "arrSkillButtonObject", 4 },
        { "arrGridList", 4 }, { "arrHelpBtn", 8 }, { "arrHorizontalGrid", 4 }, { "arrStarObject", 3 }, { "themeObject", 4 },
        { "synevanReadyBtn", 4 }, { "lockObject", 2 }, { "saveInfoObject", 2 }, { "loadInfoObject", 2 }, { "arrColonyButtons", 120 },
        { "colonyTab", 2 }, { "arrCostObject", 4 }, { "arrJewelSprite", 4 }, { "arrCostLabel", 4 }, { "boxTemplateObject", 2 },
        { "arrTenItemSprite", 10 }, { "arrTenItemLabel", 10 }, { "arrAnim", 3 }, { "particle", 1 },
    };

    // Set by the code at run time, never in the inspector.
    static readonly HashSet<string> runtime = new HashSet<string>
    { "targetObject", "targetOther", "targetCastle", "ui_Upgrade", "ui_RandomBox", "establishManequin", "upgradeList", "ps", "sound", "target2", "setSprite" };

    // Plain GameObject fields start inactive (the code shows them) except these.
    static readonly HashSet<string> shown = new HashSet<string>
    {
        "skillUsePosition", "unitGrid", "cameraObject", "arrSkillButtonObject", "colonyInfoObject", "turret", "shellingPoint",
        "particle", "normalPosition", "patternPosition1", "patternPosition3", "lockObject", "dimObject",
    };

    // Components beside the field's own, and the names the code tests.
    static readonly Dictionary<string, Type[]> extras = new Dictionary<string, Type[]>
    {
        { "warningSprite", new[] { typeof(Animation) } }, { "tutorialObject", new[] { typeof(UIPanel) } },
        { "setRange", new[] { typeof(UISprite) } }, { "unitGrid", new[] { typeof(UIGrid) } },
        { "selectSpriteObject", new[] { typeof(SkillEquip) } }, { "arrSkillButtonObject", new[] { typeof(UI_Bind_SkillButton) } },
        { "provokeObject", new[] { typeof(Provoke), typeof(BoxCollider2D) } },
    };
    /// <summary>
    /// Make names the child after this table instead of the field, so all 32 arrManneBtn elements
    /// are called Chara_btn rather than arrManneBtn[i]; these four skill cell names also select the
    /// cells Make places and boxes.
    /// </summary>
    static readonly Dictionary<string, string> names = new Dictionary<string, string>
    {
        { "arrManneBtn", "Chara_btn" }, { "arrSkillButtonObject", "Skill_btn" }, { "skill1Sprite", "Skill_Cell_01" },
        { "skill2Sprite", "Skill_Cell_02" }, { "skill3Sprite", "Skill_Cell_03" }, { "skill4Sprite", "Skill_Cell_04" },
    };

    /// <summary>
    /// Exactly 32 script type names, matched by index to Chara_00 through Chara_31; each is
    /// resolved by game.GetType and also looked up in positions.
    /// </summary>
    static readonly string[] allies = ("VillageYouth Cook Prisoner Thief Blacksmith MineWorker EarthMagician Monk Pirate PirateLancer " +
        "PirateCaptain Sniper Assassin PirateDestruct OctoMan ArtilleryMan Soldier Knight Gladiator Trickster HorseShielder SpearMan " +
        "DarkKnight FlyingSoldier RedHoodGirl Hunter Fighter Archer HeroicOutlaw GunMan ForestMagician ForestGaudian").Split(' ');
    /// <summary>
    /// Exactly 16 script type names, matched by index to Enemy_00 through Enemy_15.
    /// </summary>
    static readonly string[] enemies = ("Brigand MaskMan BandageMan Gunner PirateSkeleton PirateZombie Merman SkeletonGhost DarkSoldier " +
        "DarkAxeSoldier DarkHammerSoldier DarkFlailSoldier Fairy Zombie Dracula Centaur").Split(' ');

    /// <summary>
    /// Space-separated entries of the form Child:Class,Class; Unit gives each listed class a child
    /// of that name, so GunMan, Gunner and Sniper each get a GunShotPosition child.
    /// </summary>
    const string positions = "ThrowPosition:VillageYouth,Thief,Trickster,FlyingSoldier,PirateZombie,SkeletonGhost,DarkFlailSoldier " +
        "ArrowPosition:Archer ImpactPosition:Centaur ExplosionPosition:DarkKnight BeamPosition:ForestGaudian MagicPosition:ForestMagician " +
        "GunShotPosition:GunMan,Gunner,Sniper LightPosition:Monk InkPosition:OctoMan";

    // UI prefabs under Resources/UI: path[:component type when it is not the prefab's name][>method of the inspector-wired OK button].
    const string uiPrefabs = "Lobby/UI_Popup_AccessReward Lobby/UI_Popup_Credit:UI_Popup_BasicPop Lobby/UI_Popup_StageSelect:UI_Base>Close " +
        "Option/UI_Popup_Option Option/UI_Loading:UI_Base Option/UI_Popup_Save>Close Option/UI_Popup_LoadConfirm:UI_Popup_LoadComfirm " +
        "Option/UI_Popup_Load>Load Help/UI_Popup_HelpList Help/UI_Popup_Help:UI_Bind_Help Upgrade/UI_Popup_Upgrade Upgrade/UI_UpgradeList " +
        "ItemList/UI_Popup_ItemDex ItemList/UI_ItemList Achievements/UI_Popup_Achievement Achievements/UI_AchievementList:UI_Bind_AchievementList " +
        "Achievements/UI_Popup_AchieveResult:UI_Popup_BasicPop Synevan/UI_Popup_Synevan Synevan/UI_Popup_BossInfo:UI_Bind_BossInfo " +
        "Synevan/UI_Popup_SynevanClear Synevan/UI_Popup_SynevanFail Colony/UI_Popup_Colony:UI_Bind_Colony Colony/UI_Popup_ColonyClear " +
        "RandomBox/UI_Popup_RandomBox RandomBox/UI_Popup_RandomBoxResult:UI_Bind_RandomBoxResult RandomBox/UI_Popup_RandomBoxNot:UI_Popup_BasicPop " +
        "GamePop/UI_Popup_Pause GamePop/UI_Popup_StageThemeInfo GamePop/UI_Popup_StageClear GamePop/UI_Popup_StageFail " +
        "Skill/UI_Popup_SkillHelper:UI_Popup_BasicPop Skill/UI_Popup_SkillInfo:UI_Bind_SkillInfo UI_UnitList:UI_Bind_UnitList UI_Popup_Exit";

    /// <summary>
    /// Start calls this right before loading App, so every builder and prefab is in place before
    /// any scene is made.
    /// </summary>
    void Register()
    {
        Engine.RegisterScene("App", BuildApp);
        // The Logo scene is only a camera and a UISprite; nothing in it is filled.
        Engine.RegisterScene("Logo", () => { Cam("Logo Camera"); New("UI_Logo", null, typeof(UISprite)); });
        // Fill gives the Title script a child for each of its unset object fields.
        Engine.RegisterScene("Title", () => { Cam("Title Camera"); Fill(New("UI_Title").AddComponent<Title>()); });
        Engine.RegisterScene("Ingame", BuildIngame);
        // The flag is cleared in finally, so it is off again even when a prefab builder throws.
        Engine.CreatingAssets = true;
        try { Prefabs(); }
        finally { Engine.CreatingAssets = false; }
    }

    // App lives across scenes: the UI_Pivot every scene's UI goes under, the fading dim and the UI camera.
    void BuildApp()
    {
        // App itself is not filled; its dim field is set by hand below.
        var go = New("App", null, typeof(SoundManager), typeof(ANAMusicBackgroundPause));
        var app = go.AddComponent<App>();
        app.dim = New("dim", go.transform).AddComponent<UISprite>();
        // The pivot and the UI camera share x 0 and y 1000, with the camera 100 units in front; an
        // orthographic size of 360 makes the view 720 units tall, one unit per pixel of the
        // 720-pixel screen.
        New("UI_Pivot", go.transform).transform.localPosition = new Vector3(0, 1000, 0);
        // Cam tags only parentless cameras, so this camera under App never becomes Camera.main.
        var cam = Cam("UI Camera", go.transform);
        cam.orthographicSize = 360;
        cam.transform.localPosition = new Vector3(0, 1000, -100);
        cam.gameObject.AddComponent<UICamera>();
    }

    void BuildIngame()
    {
        var root = New("GameLauncher", null, typeof(GameLauncher), typeof(SkillSelector));
        var launcher = root.GetComponent<GameLauncher>();
        New("mannequin_field", New("InCastle", root.transform).transform);
        var outCastle = New("OutCastle", root.transform).transform;
        New("UnitField", outCastle).transform.localPosition = new Vector3(20, 0, 0);
        var map = New("Map", outCastle).transform;
        // The ally castle stands at x 14.5 and the enemy castle at x 38.5 under Map; arrObject
        // lists the ally first.
        var ally = MakeCastle("AllyCastle", map, 14.5f, "PlayerObject");
        launcher.enemyCastle = MakeCastle("EnemyCastle", map, 38.5f, "EnemyObject");
        launcher.arrObject = new TastyCastleOtherObject[] { ally, launcher.enemyCastle };
        // Units walk the field's local x -3.72 to 16.41; a positioned skill lands inside these corners.
        launcher.skillUsePosition = new[] { At(New("skillUsePosition[0]", outCastle), 14, 1), At(New("skillUsePosition[1]", outCastle), 40, -3.5f) };

        // The pool is not filled; its list and spawn axes are set here instead.
        var pool = New("ObjectPool", root.transform).AddComponent<ObjectPool>();
        pool.transform.position = new Vector3(0, -100, 0);
        pool.objectList = new List<GameObject>();
        // The spawn axes are local to the pool at y -100, so in the world they sit at (-3, -100.8)
        // and (17, -102.4).
        pool.arrSpawnAxis = new[] { At(New("arrSpawnAxis[0]", pool.transform), -3, -0.8f), At(New("arrSpawnAxis[1]", pool.transform), 17, -2.4f) };

        var turret = At(New("Turret", root.transform, typeof(BoxCollider2D)), 15.5f, 0.5f).AddComponent<Turret>();
        turret.GetComponent<BoxCollider2D>().isTrigger = true;
        // Fill gives the turret its anim field, so AddClip has to come after it.
        Fill(turret);
        turret.anim.AddClip(new AnimationClip(), "turret_shooting");
        launcher.turret = turret;
        launcher.gpgs = New("GPGSManager", root.transform).AddComponent<GPGSManager>();
        // The assignment inside At sets SkillSelector.shellingPoint and puts that object at (14,
        // 3) in one step.
        At(root.GetComponent<SkillSelector>().shellingPoint = New("shellingPoint", root.transform), 14, 3);

        // Being parentless, this camera is tagged MainCamera; a size of 3.6 shows 7.2 units of
        // height, centred at x 20.
        var cam = Cam("Main Camera");
        cam.orthographicSize = 3.6f;
        cam.transform.position = new Vector3(20, 0, -10);

        var full = New("UI_IngameFull").transform;
        // Lobby and lobby menu start active and the in-game UI inactive; UI_OutCastle is active
        // itself but only shows once its parent UI_InGame is activated.
        launcher.ui_Lobby = UI<UI_Lobby>(full, true);
        launcher.ui_LobbyMenu = UI<UI_LobbyMenu>(launcher.ui_Lobby.transform, true);
        launcher.ui_Ingame = UI<UI_InGame>(full, false);
        launcher.ui_Incastle = UI<UI_InCastle>(launcher.ui_Ingame.transform, false);
        launcher.ui_Outcastle = UI<UI_OutCastle>(launcher.ui_Ingame.transform, true);
        // This runs last because Fill skips fields that already hold an object, so the castles,
        // skill positions, turret, GPGS manager and UI screens set above are kept.
        Fill(launcher);
    }

    /// <summary>
    /// Creates a child named after T, sets its activity before adding T, then fills T's fields.
    /// </summary>
    T UI<T>(Transform parent, bool active) where T : Component
    {
        var go = New(typeof(T).Name, parent);
        go.SetActive(active);
        var ui = go.AddComponent<T>();
        Fill(ui);
        return ui;
    }

    Castle MakeCastle(string name, Transform map, float x, string tag)
    {
        // Placed at the given x and y -1.5; Box resizes the BoxCollider2D added here to 2 by 5
        // with offset (0, 1) and, unlike the Battle prefabs, leaves it solid.
        var go = At(New(name, map, typeof(Animation), typeof(BoxCollider2D), typeof(SortingGroup)), x, -1.5f);
        go.tag = tag;
        // The clip is added before Castle's Fill, so an anim or uiAnim Animation field on Castle
        // gets this same Animation with castle_break in it.
        go.GetComponent<Animation>().AddClip(new AnimationClip(), "castle_break");
        Box(go, 2, 5, 0, 1);
        var castle = go.AddComponent<Castle>();
        Fill(castle);
        return castle;
    }

    void Prefabs()
    {
        // For example Lobby/UI_Popup_StageSelect:UI_Base>Close makes UI_Popup_StageSelect with a
        // UI_Base script, an okBtn calling Close, registered as UI/Lobby/UI_Popup_StageSelect;
        // with no slash, as in UI_UnitList, LastIndexOf gives -1 and the whole path is the name.
        foreach (var entry in uiPrefabs.Split(' '))
        {
            var parts = entry.Split('>');
            var pt = parts[0].Split(':');
            string name = pt[0].Substring(pt[0].LastIndexOf('/') + 1);
            var go = New(name);
            // The type is looked up by its bare name, so it has to be a type without namespace in
            // the game assembly.
            Fill((Component)go.AddComponent(game.GetType(pt.Length > 1 ? pt[1] : name)));
            if (parts.Length > 1)
            {
                // The OK button the prefab wires to the popup's method.
                var ok = Button(New("okBtn", go.transform)).gameObject.AddComponent<UIButtonMessage>();
                ok.target = go;
                ok.functionName = parts[1];
            }
            if (name == "UI_UpgradeList") go.AddComponent<SkillInfoDisplay>().trigger = UIButtonMessage.Trigger.OnPress;
            Engine.RegisterPrefab("UI/" + pt[0], go);
        }

        // Chara_23, the FlyingSoldier, is put on the PLAYERRANGE layer and every other ally on
        // layer 9.
        for (int i = 0; i < 32; i++)
            Unit("AllyUnit", string.Format("Chara_{0:00}", i), allies[i], i == 23 ? (int)eLayer.PLAYERRANGE : 9, "PlayerObject");
        // Enemy_07 (SkeletonGhost) and Enemy_15 (Centaur) go on ENEMYRANGE, the rest on BT_ENEMY.
        for (int i = 0; i < 16; i++)
            Unit("EnemyUnit", string.Format("Enemy_{0:00}", i), enemies[i], i == 7 || i == 15 ? (int)eLayer.ENEMYRANGE : (int)eLayer.BT_ENEMY, "EnemyObject");

        var bosses = new[] { typeof(BossVillage), typeof(BossSea), typeof(BossCastle), typeof(BossForest) };
        for (int i = 0; i < 4; i++)
        {
            // Each boss gets a 2 by 3 trigger box raised 1.5 and is tagged EnemyObject.
            var go = Battle("Boss", string.Format("Boss_{0:00}", i), 2, 3, 0, 1.5f, typeof(Animator), typeof(SortingGroup));
            go.tag = "EnemyObject";
            go.layer = (int)eLayer.BOSS;
            Fill((Component)go.AddComponent(bosses[i]));
            // These children exist only because Fill names each child after its field, so every
            // boss type needs fields with these three names; the shown set keeps them active.
            At(go.transform.Find("normalPosition").gameObject, -1, 2);
            At(go.transform.Find("patternPosition1").gameObject, -3, 0);
            At(go.transform.Find("patternPosition3").gameObject, -6, 0);
        }

        // Thrown attacks: Stone, Dagger, bullet, Light, javelin, spear, arrow, bone, bone, whip.
        var hits = new[] { 0, 2, 3, 4, 2, 2, 2, 0, 0, 1 };
        // Each projectile has a 0.4 by 0.4 trigger box; hits[i] becomes its attack type.
        for (int i = 0; i < 10; i++)
            Projectile(Battle("Projectile", string.Format("Projectile_{0:00}", i), 0.4f, 0.4f, 0, 0), i, hits[i], false);
        for (int i = 0; i < 12; i++)
        {
            var go = Battle("Splash", string.Format("Splash_{0:00}", i), 2, 2, 0, 0, typeof(Animation));
            // Splash_05 is a beam: it gets a LineRenderer and a BeamAttack, but no splash clip and
            // no SplashAttack.
            if (i == 5)
            {
                go.AddComponent<LineRenderer>();
                go.AddComponent<BeamAttack>().id = i;
                continue;
            }
            // Splash_06 to Splash_08 are enemy splashes; Splash_02 becomes an InkAttack inside
            // Splash.
            var splash = Splash(go, i, i >= 6 && i <= 8);
            // The loop index is compared with eObject.SPLASH_HIT, so the splash whose index equals
            // that enum value also flies.
            splash.isFly = i == 8 || i == 9 || i == (int)eObject.SPLASH_HIT;
        }
        for (int i = 0; i < 12; i++)
        {
            // Index 6 is skipped, so no Boss_Attack06 prefab is registered.
            if (i == 6) continue;
            var go = Battle("BossAttack", string.Format("Boss_Attack{0:00}", i), 3, 3, 0, 0, typeof(Animation));
            // Boss projectiles take ids 100, 103 and 109; the other splashes take 100 plus the
            // index, so none of them is an InkAttack.
            if (i == 0 || i == 3 || i == 9) Projectile(go, 100 + i, 0, true);
            else if (i == 2) go.AddComponent<BlackHole>();
            else if (i == 11) go.AddComponent<Thorn>();
            else
            {
                Splash(go, 100 + i, true);
                // Only Boss_Attack08's Laser is filled; BlackHole and Thorn are added without
                // filling.
                if (i == 8) Fill(go.AddComponent<Laser>());
            }
        }

        var skills = new[] { typeof(Supportshelling), typeof(AllyHeal), typeof(CastleRepair), typeof(Reinforce), typeof(ContinuousShellingField),
            typeof(Slow), typeof(ScorchingHeat), typeof(Mine), typeof(EnemyDecrease), typeof(GravitySkill), typeof(Nuclear) };
        // Skill_00 through Skill_10 pair by index with the eleven types above; ContinuousShelling
        // is registered apart as Skill_99.
        for (int i = 0; i <= 10; i++) MakeSkill(i, skills[i]);
        MakeSkill(99, typeof(ContinuousShelling));

        // With a width of 0 the hurt prefab gets no box.
        var hurt = Battle("Hurt", "HurtDamage", 0, 0, 0, 0, typeof(Animation));
        Fill(hurt.AddComponent<HurtDamage>());
        for (int i = 0; i < 8; i++)
        {
            var effect = Battle("HitEffect", "HitEffect" + i, 0, 0, 0, 0).AddComponent<HitEffect>();
            // hideTime is set before Fill, which leaves plain number fields alone.
            effect.hideTime = 0.5f;
            Fill(effect);
        }
        // These register Battle/Mannequin/mannequin and Battle/Box/Box.
        MakeBuild("Mannequin", "mannequin", typeof(Mannequin));
        MakeBuild("Box", "Box", typeof(BuildObject));
    }

    void Unit(string type, string name, string cls, int layer, string tag)
    {
        // The box is 0.6 by 1; it is raised 0.3 on layer 9 or BT_ENEMY and 2 otherwise, so
        // Chara_23, Enemy_07 and Enemy_15 have it 2 up.
        var go = Battle(type, name, 0.6f, 1, 0, layer == 9 || layer == (int)eLayer.BT_ENEMY ? 0.3f : 2, typeof(Animation), typeof(SortingGroup));
        go.layer = layer;
        go.tag = tag;
        // Idle/walk, attack and death, in this order.
        foreach (var clip in new[] { "idle", "attack", "die" }) go.GetComponent<Animation>().AddClip(new AnimationClip(), clip);
        // The point each thrower's attack starts from.
        foreach (var p in positions.Split(' '))
            if (p.Split(':', ',').Skip(1).Contains(cls)) At(New(p.Substring(0, p.IndexOf(':')), go.transform), 0.3f, 0.5f);
        // The script comes last, so its Fill already finds the Animation with its three clips and
        // any position child.
        Fill((Component)go.AddComponent(game.GetType(cls)));
    }

    void Projectile(GameObject go, int id, int hit, bool boss)
    {
        var p = go.AddComponent<ProjectileAttack>();
        p.id = id;
        // Every projectile, ally or boss, moves at speed 10.
        p.speed = 10;
        p.isBoss = boss;
        p.attackType = (TastyCastleObject.eAttackType)hit;
    }

    SplashAttack Splash(GameObject go, int id, bool enemy)
    {
        // Both callers create the object with an Animation, which this clip needs.
        go.GetComponent<Animation>().AddClip(new AnimationClip(), "splash");
        var s = id == 2 ? go.AddComponent<InkAttack>() : go.AddComponent<SplashAttack>();
        s.id = id;
        s.isEnemy = enemy;
        return s;
    }

    void MakeSkill(int id, Type type)
    {
        // Skill_04 gets a 26 by 6 box offset to (27, -1), Skill_10 a 13 by 8 box and every other
        // skill a 2 by 2 box.
        var go = Battle("Skill", string.Format("Skill_{0:00}", id), id == 4 ? 26 : id == 10 ? 13 : 2, id == 4 ? 6 : id == 10 ? 8 : 2, id == 4 ? 27 : 0, id == 4 ? -1 : 0, typeof(Animation));
        // Skill_00 and Skill_99 get a weightless Rigidbody2D and the children pung (active) and
        // bomb (inactive); Skill_09 gets gra2 and Skill_10 nuclearTarget.
        if (id == 0 || id == 99) go.AddComponent<Rigidbody2D>().gravityScale = 0;
        foreach (var child in id == 0 || id == 99 ? new[] { "pung", "bomb" } : id == 9 ? new[] { "gra2" } : id == 10 ? new[] { "nuclearTarget" } : new string[0])
            New(child, go.transform).SetActive(child != "bomb");
        // The shelling field is placed at the origin; its box covers the battlefield.
        if (id == 4) go.layer = (int)eLayer.SKILL;
        if (id == 10)
        {
            At(go.transform.Find("nuclearTarget").gameObject, 0, 4.5f);
            // Each explosion child is named after its script type and also carries a
            // ParticleSystem.
            foreach (var t in new[] { typeof(NuclearExplosionL), typeof(NuclearExplosionR), typeof(NuclearExplosion_up) })
                New(t.Name, go.transform, typeof(ParticleSystem), t);
        }
        var skill = (Skill)go.AddComponent(type);
        skill.id = id;
        Fill(skill);
        // Only a skill type with a public field named range gets one: 5 for Skill_05, 1.5 for
        // Skill_00 and Skill_09, and 1 for every other, Skill_99 included.
        var range = type.GetField("range");
        if (range != null) range.SetValue(skill, id == 5 ? 5f : id == 0 || id == 9 ? 1.5f : 1f);
        // The Mine's sprite field is made by Fill just above, so this can only follow it.
        if (skill is Mine mine) mine.sprite.sprite = new Sprite { name = "skill_mine" };
    }

    void MakeBuild(string type, string name, Type cls)
    {
        var go = Battle(type, name, 0.8f, 1.2f, 0, 0.6f);
        // The delete button sits at (0.7, 1.4); Vector3.back then moves it to z -1, after At has
        // set z to 0.
        var delete = At(New("delete", go.transform, typeof(BoxCollider2D)), 0.7f, 1.4f);
        delete.transform.localPosition += Vector3.back;
        delete.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.4f);
        delete.layer = 8;
        delete.tag = "build_delete";
        // The delete button is hidden and the build script is added without filling.
        delete.SetActive(false);
        go.AddComponent(cls);
    }

    // A battle prefab with a trigger box (none when w is 0) and the given components.
    GameObject Battle(string type, string name, float w, float h, float x, float y, params Type[] comps)
    {
        // Battle prefabs are parentless roots, registered under Battle/type/name.
        var go = New(name, null, comps);
        if (w > 0) Box(go, w, h, x, y).isTrigger = true;
        Engine.RegisterPrefab("Battle/" + type + "/" + name, go);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, float x, float y)
    {
        // An existing BoxCollider2D, such as one passed to New, is resized rather than doubled.
        var box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(x, y);
        return box;
    }

    static GameObject At(GameObject go, float x, float y)
    {
        // z is always set to 0, so a depth offset has to be applied after this call.
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject New(string name, Transform parent = null, params Type[] comps)
    {
        var go = new GameObject(name);
        // With false the object keeps its local values, so a new child sits at its parent's
        // origin.
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var t in comps) go.AddComponent(t);
        return go;
    }

    static Camera Cam(string name, Transform parent = null)
    {
        var cam = New(name, parent).AddComponent<Camera>();
        // Only parentless cameras are tagged, which makes the Ingame Main Camera the one
        // Camera.main finds.
        if (parent == null) cam.tag = "MainCamera";
        return cam;
    }

    // A tappable NGUI button: its sprite and the 3D collider the UI raycast hits.
    static UIButton Button(GameObject go)
    {
        if (go.GetComponent<UISprite>() == null) go.AddComponent<UISprite>();
        // A new BoxCollider is added on every call; only the sprite and UIButton are reused.
        go.AddComponent<BoxCollider>();
        return go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
    }

    /// <summary>
    /// Sets each public field of a game component the way the inspector would: a Unity-object field gets
    /// a new child named after it carrying that component (arrays at the lengths above), or a component
    /// of that type the object or a parent already holds.
    /// </summary>
    void Fill(Component c, int index = -1)
    {
        var fields = new List<FieldInfo>();
        // DeclaredOnly reads each class level once, starting with the class itself and then its
        // game base classes.
        for (var t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
            fields.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
        // Tabs first, then what goes on them, buttons and colony buttons last, onto their pages.
        foreach (var f in fields.OrderBy(f => f.Name == "arrTab" || f.Name == "selectSpriteObject" ? 0 : f.Name == "arrManneBtn" || f.Name == "arrColonyButtons" ? 2 : 1))
        {
            var ft = f.FieldType;
            var et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : ft;
            var v = f.GetValue(c);
            // A null, or a destroyed object that tests false, counts as unset; any other value,
            // including an array or list already present, is left alone.
            if (!typeof(UnityEngine.Object).IsAssignableFrom(et) || runtime.Contains(f.Name) || v != null && !(v is UnityEngine.Object o && !o))
                continue;
            // Only the allies a colony unlocks have a lock on their mannequin button.
            if (c is UI_Bind_MannequinButton && f.Name == "lockObject" && index % 8 < 4) continue;
            // A single field gets one object, made with index -1.
            if (ft == et) { f.SetValue(c, Make(c, f.Name, et, -1)); continue; }
            // The Type.field key wins over the bare field name; when neither is listed, n stays 0
            // and the field gets an empty array.
            if (!lengths.TryGetValue(c.GetType().Name + "." + f.Name, out int n)) lengths.TryGetValue(f.Name, out n);
            var array = Array.CreateInstance(et, n);
            for (int i = 0; i < n; i++) array.SetValue(Make(c, f.Name, et, i), i);
            // A generic field such as a list is built from the array through its constructor.
            f.SetValue(c, ft.IsArray ? array : Activator.CreateInstance(ft, array));
        }
    }

    object Make(Component owner, string field, Type type, int i)
    {
        // A field of a game script type takes that script from the owner or its nearest ancestor
        // when one holds it, so back references to a popup reuse the popup.
        if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly == game)
            for (var t = owner.transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent(type) is Component held) return held;
        if (type == typeof(Animation) && (field == "anim" || field == "uiAnim"))
            return owner.GetComponent<Animation>() ?? owner.gameObject.AddComponent<Animation>();

        // The element index is passed down to Fill, where arrManneBtn element 13 (13 % 8 = 5) gets
        // its lock while element 10 (2) and any single field (-1) do not.
        var go = New(names.TryGetValue(field, out var name) ? name : i < 0 ? field : field + "[" + i + "]", Parent(owner, field, i));
        if (type == typeof(GameObject))
            go.SetActive(shown.Contains(field) || i == 0 && (field.StartsWith("arrCharacterTab") || field == "colonyTab"));
        // These two are hidden whatever their field type.
        if (field == "colonyInfo" || field == "itemInfo") go.SetActive(false);
        var scripts = new List<Component>();
        if (extras.TryGetValue(field, out var more)) foreach (var t in more) scripts.Add(go.AddComponent(t));
        // The digit at index 5 sets x: skill1Sprite sits at -300, skill4Sprite at 300, both at y
        // -250 with a 150 by 150 box.
        if (field.StartsWith("skill") && field.EndsWith("Sprite") && names.ContainsKey(field))
        {
            // The upgrade popup's four skill cells, which the dragged icon finds by a 2D ray.
            At(go, -300 + 200 * (field[5] - '1'), -250);
            Box(go, 150, 150, 0, 0);
        }
        // A GameObject field keeps no component; an extra already added here is reused rather than
        // added twice.
        Component comp = type == typeof(GameObject) ? null : type == typeof(Transform) ? go.transform : go.GetComponent(type) ?? go.AddComponent(type);
        if (comp is UIButton || go.GetComponent<UI_Bind_MannequinButton>() != null || go.GetComponent<UI_Bind_SkillButton>() != null)
            Button(go);
        scripts.Add(comp);
        // Extras and the field's component are filled with the same index; scripts from other
        // assemblies are skipped.
        foreach (var m in scripts) if (m != null && m.GetType().Assembly == game) Fill(m, i);
        // The BoxCollider2D added through extras for provokeObject becomes a trigger here.
        if (go.GetComponent<Provoke>() is Provoke provoke) provoke.GetComponent<BoxCollider2D>().isTrigger = true;
        if (field == "explosion") Box(go, 3, 3, 0, 0).isTrigger = true;
        // The lock sprite over a unit button catches the touch.
        if (field == "lockObject" && owner is UI_Bind_MannequinButton) go.AddComponent<BoxCollider>();
        return type == typeof(GameObject) ? go : comp;
    }

    // Where a field's child goes: the prefab's pages, tabs and scroll views the code walks up through.
    static Transform Parent(Component owner, string field, int i)
    {
        switch (field)
        {
            // Fill orders selectSpriteObject first so it exists when this runs.
            case "selectSkillSprite": return ((UI_Popup_Upgrade)owner).selectSpriteObject.transform;
            case "arrJewelBtn": return ((UI_InCastle)owner).arrTab[0].transform;
            case "arrCharacterTab1":
            case "arrCharacterTab2":
            case "arrCharacterTab3":
            // Index 15 is the tab digit, so arrCharacterTab1 through arrCharacterTab4 go under
            // arrTab[1] through arrTab[4] of UI_InCastle's five tabs.
            case "arrCharacterTab4": return ((UI_InCastle)owner).arrTab[field[15] - '0'].transform;
            // Button i goes to arrCharacterTab(i / 8 + 1), page i % 8 / 4: button 13 lands on
            // arrCharacterTab2[1], and 32 buttons fill tabs 1 to 4.
            case "arrManneBtn": return ((GameObject[])owner.GetType().GetField("arrCharacterTab" + (i / 8 + 1)).GetValue(owner))[i % 8 / 4].transform;
            // Colony buttons 0 to 59 go under colonyTab[0] and 60 to 119 under colonyTab[1].
            case "arrColonyButtons": return ((UI_Bind_Colony)owner).colonyTab[i / 60].transform;
            case "arrJewelSprite":
            // Sprite and label i go under cost object i, all three arrays being 4 long.
            case "arrCostLabel": return ((UI_Bind_MannequinButton)owner).arrCostObject[i].transform;
            case "arrHorizontalGrid": return ((UI_Popup_ItemDex)owner).verticalGrid.transform;
            case "arrGridList":
                // Each of the four grids gets its own tab[i] page holding a view; only tab[0]
                // starts active.
                var tab = New("tab[" + i + "]", owner.transform);
                tab.SetActive(i == 0);
                return New("view", tab.transform).transform;
            // The grid sits under a UIPanel page and a scroll view, both created new for this
            // field.
            case "unitGrid": return New("unitView", New("unitPanel", owner.transform, typeof(UIPanel)).transform, typeof(UIPanel), typeof(UIScrollView)).transform;
            case "achieveGrid": return New("view", owner.transform).transform;
        }
        return owner.transform;
    }
}
