/*
 * Drives battle stages through scripted input to check skill behaviour. BattleTest starts stage 1
 * with a chosen loadout, places pooled units at world points and turns world points into screen
 * positions. Each SkillTests case taps or drags skill buttons, fires clip events by name, lets
 * time pass with wait, and reads hp, coin labels and dim overlays. Stage writes the loadout and
 * start-coin level before tapping the stage button, so every case calls it before placing units or
 * aiming.
 */
using UnityEngine;
using Xunit;

/// <summary>Stage play with chosen skills; world x, y shows at screen 640 + 100(x - 20), 360 + 100y (outside view).</summary>
public abstract class BattleTest : GameTest
{
    // Starts stage 1 with the skills equipped (as the upgrade popup's drag does) and a start-coin level.
    protected void Stage(int[] skills = null, int startCoinLevel = 0)
    {
        StartToLobby();
        // A null loadout falls back to skills 0 to 3 in slot order; a given array needs at least
        // four entries, since indices 0 to 3 are read.
        skills = skills ?? new[] { 0, 1, 2, 3 };
        User.equip_skill_1 = skills[0]; User.equip_skill_2 = skills[1]; User.equip_skill_3 = skills[2]; User.equip_skill_4 = skills[3];
        // Both this level and the equipped skills are written before the stage button is tapped,
        // so they are in place when the stage starts.
        DataManager.Instance.upgradeInfoList[18].upgrade_level = startCoinLevel;
        Run("tap UI_LobbyMenu/stageButton", "tap UI_Popup_StageThemeInfo/closeBtn");
    }

    // An enemy (or ally) from the pool, put at x, y: the units a wave or a mannequin brings.
    protected static TastyCastleUnit Unit(int id, float x, float y)
    {
        // The pooled unit's position is overwritten, so a reused unit starts at x, y wherever it
        // was before.
        var u = ObjectPool.Instance.GetUnit(id).GetComponent<TastyCastleUnit>();
        u.transform.position = new Vector3(x, y, 0);
        return u;
    }

    protected string Coin => Label("UI_InGame/goldLabel");
    protected bool Dim(int slot) => Shown("UI_OutCastle/Skill_btn#" + slot + "/dimObject");
    /// <summary>
    /// Invariant formatting keeps a point as the decimal mark in any locale; for example At(21.5f,
    /// -1) gives "790 260" and At(22, 2) gives "840 560".
    /// </summary>
    protected static string At(float x, float y) => System.FormattableString.Invariant($"{640 + 100 * (x - 20)} {360 + 100 * y}");
    /// <summary>
    /// Press, drag and release on the world point is the gesture that places a positioned skill,
    /// which is charged on release.
    /// </summary>
    protected void Aim(int slot, float x, float y) => Run("press UI_OutCastle/Skill_btn#" + slot, "move " + At(x, y), "release");
}

public class SkillTests : BattleTest
{
    [Fact]
    public void TappedSkillChargesItsCostAndButtonsDimWhenCoinIsShort()
    {
        Stage();
        var castle = Get<Castle>("AllyCastle");
        // A hit of 100 leaves the 500 hp castle at 400, so two repairs can both show.
        castle.TakeDamage(0, 100); // an enemy's hit
        Run("tap UI_OutCastle/Skill_btn#2");
        // Castle repair: 10% of the castle's 500 hp for 80 coins.
        Assert.Equal(450, castle.hp);
        Assert.Equal("90%", Label("UI_InGame/arrHpLabel[0]"));
        Assert.True(Shown("UI_InGame/repairObject"));
        Assert.Equal("120", Coin);
        // The second repair reaches the full 500 and leaves 40 coins, too few for any equipped
        // skill, so all four buttons dim.
        Run("tap UI_OutCastle/Skill_btn#2");
        Assert.Equal(500, castle.hp);
        Assert.Equal("40", Coin);
        Assert.True(Dim(0) && Dim(1) && Dim(2) && Dim(3));
        // Tapped while coin is short, slot 3 neither charges nor shows its attack-up marker.
        Run("tap UI_OutCastle/Skill_btn#3");
        Assert.Equal("40", Coin);
        Assert.False(Shown("UI_InGame/attackUPObject"));
        // Income adds 5 coins within 1.2 s; one more second of income undims slot 0 but not slots
        // 1 and 3.
        Run("wait 1.2");
        Assert.Equal("45", Coin);
        Run("wait 1");
        Assert.False(Dim(0));
        Assert.True(Dim(1) && Dim(3));
    }

    [Fact]
    public void TappedSkillsHealReinforceAndThinUnits()
    {
        Stage(new[] { 1, 3, 8, 2 }, 5);
        var ally = Unit(0, 18, -1);
        var enemy = Unit(102, 30, -1);
        // The ally is hurt so slot 0's heal shows, and its hp is checked again after slot 2 to
        // show that skill lowers the enemy but not the ally.
        ally.TakeDamage(2, 50);
        Run("tap UI_OutCastle/Skill_btn#0");
        Assert.Equal(41, ally.hp, 3);
        Run("tap UI_OutCastle/Skill_btn#2");
        Assert.Equal(88, enemy.hp, 3);
        Assert.Equal(41, ally.hp, 3);
        Assert.True(Shown("UI_InGame/downObject"));
        Run("tap UI_OutCastle/Skill_btn#1");
        Assert.Equal(12, ally.attackDamage, 3);
        Assert.True(Shown("UI_InGame/attackUPObject"));
        Assert.Equal("70", Coin);
        // The attack bonus (10 to 12) lapses within 10.2 s, which restores damage to 10 and hides
        // the marker.
        Run("wait 10.2");
        Assert.Equal(10, ally.attackDamage, 3);
        Assert.False(Shown("UI_InGame/attackUPObject"));
    }

    [Fact]
    public void PositionedSkillIsDraggedIntoTheAreaAndChargedOnRelease()
    {
        Stage();
        var enemy = Unit(102, 22, -1);
        // Screen 840 560 lies above the enemy's row; there the range sprite reads notset, and
        // release charges nothing and spawns no Skill_00.
        Run("press UI_OutCastle/Skill_btn#0", "move " + At(22, 2));
        Assert.Equal("notset", Get<UISprite>("UI_OutCastle/setRange").spriteName);
        Run("release");
        Assert.Equal("200", Coin);
        Assert.Null(Find("Skill_00"));
        // At 790 260, on the enemy's row, the sprite reads set and release charges 50 coins.
        Run("press UI_OutCastle/Skill_btn#0", "move " + At(21.5f, -1));
        Assert.Equal("set", Get<UISprite>("UI_OutCastle/setRange").spriteName);
        Run("release");
        Assert.Equal("150", Coin);
        Run("wait 2");
        // Support shelling: 300% of the turret's 20.
        Assert.Equal(50, enemy.hp, 3);
    }

    [Fact]
    public void SlowAndGravityFieldsHoldEnemiesInside()
    {
        Stage(new[] { 5, 9, 2, 3 });
        var slowed = Unit(102, 22, -1);
        var pulled = Unit(102, 18, -1);
        Aim(0, 22, -1);
        Aim(1, 19, -1);
        Assert.Equal("20", Coin);
        // Starting x is read after both aims, so the one-second wait measures only the fields: a
        // slowed enemy walking left 0.7 × 0.7 = 0.49 lands within 0.47 to 0.51.
        float x = slowed.transform.position.x, x2 = pulled.transform.position.x;
        Run("wait 1");
        // Slowed: 0.7 of move speed 0.7 a second instead of 1.5 of it; pulled back against its walk.
        Assert.InRange(x - slowed.transform.position.x, 0.47, 0.51);
        Assert.True(pulled.transform.position.x > x2);
    }

    [Fact]
    public void ScorchingHeatAndMineHitOnTheirClipEvents()
    {
        Stage(new[] { 6, 7, 2, 3 });
        var burnt = Unit(102, 22, -1);
        Aim(0, 22, -1);
        // Hits land only when the clip event is sent by hand, after the skill object has had 0.1 s
        // to appear.
        Run("wait 0.1", "event Skill_06 TakeHeatDamage");
        Assert.Equal(90, burnt.hp, 3);
        var blown = Unit(102, 18, -1);
        // The mine lies 0.2 from the second unit and far from the first, whose unchanged 90 hp
        // shows the blast stays local.
        Aim(1, 17.8f, -1);
        Run("wait 0.1", "event Skill_07 Explosion", "wait 0.1");
        // A mine does 500% of the turret's 20.
        Assert.Equal(10, blown.hp, 3);
        Assert.Equal(90, burnt.hp, 3);
        Assert.Equal("70", Coin);
    }

    [Fact]
    public void ContinuousShellingIsToggledAndChargesEachShot()
    {
        Stage(new[] { 4, 1, 2, 3 });
        var enemy = Unit(102, 22, -1);
        Run("tap UI_OutCastle/Skill_btn#0");
        Assert.Equal("200", Coin);
        Assert.True(Shown("Skill_04"));
        // A tap at 800 660, high above the field, fires no shot and costs nothing; the tap at 800
        // 260 fires one and costs 5.
        Run("tap " + At(21.6f, 3));
        Assert.Equal("200", Coin);
        Run("tap " + At(21.6f, -1));
        Assert.Equal("195", Coin);
        Run("wait 2");
        // A shot does 50% of the turret's 20.
        Assert.Equal(100, enemy.hp, 3);
        // A reused shell's blast is sized by the range, not grown by it.
        var shell = Get<ContinuousShelling>("Skill_99");
        // With two reuse cycles at range 2, a blast grown from its previous scale would not read
        // exactly 2.
        shell.range = 2;
        for (int shot = 0; shot < 2; shot++)
            Run("event Skill_99 ReturnSkill", "tap " + At(21.6f, -1));
        Assert.Equal(Vector3.one * 2, shell.transform.Find("pung").localScale);
        // Tapping the button again toggles shelling off; after that, field taps are free.
        Run("tap UI_OutCastle/Skill_btn#0");
        Assert.False(Shown("Skill_04"));
        string coin = Coin;
        Run("tap " + At(21.6f, -1));
        Assert.Equal(coin, Coin);
    }

    [Fact]
    public void NuclearHitsTheViewByMaxHpAndCoolsDownTenSeconds()
    {
        Stage(new[] { 10, 1, 2, 3 }, 10);
        var ground = Unit(102, 22, -1);
        var fog = Unit(107, 24, -1);
        Run("tap UI_OutCastle/Skill_btn#0", "wait 0.1");
        Assert.Equal("200", Coin);
        // Ground units lose their max hp, fog (range) units and castles 30% of it.
        Assert.True(ground.isDie);
        Assert.Equal(56, fog.hp, 3);
        Assert.Equal(350, Get<Castle>("AllyCastle").hp);
        // The button is still dim 9.1 s after the blast, and a tap then charges nothing; after 11
        // s in all it is undimmed and a tap charges 200.
        Run("wait 9");
        Assert.True(Dim(0));
        int coin = int.Parse(Coin);
        Run("tap UI_OutCastle/Skill_btn#0");
        Assert.Equal(coin, int.Parse(Coin));
        Run("wait 1.9");
        Assert.False(Dim(0));
        coin = int.Parse(Coin);
        Run("tap UI_OutCastle/Skill_btn#0");
        Assert.Equal(coin - 200, int.Parse(Coin));
    }
}
