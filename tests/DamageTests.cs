using UnityEngine;
using Xunit;

public class DamageTests : BattleTest
{
    static DataManager Data => DataManager.Instance;

    // A unit, or the ally castle for -1.
    TastyCastleObject Target(int id) => id < 0 ? Get<Castle>("AllyCastle") : Unit(id, 22, -1);

    [Theory]
    [InlineData(102, 0, 5)]   // same theme: half
    [InlineData(102, 1, 15)]  // light hit by dark
    [InlineData(102, 2, 10)]
    [InlineData(107, 4, 1)]   // poison on a fog unit
    [InlineData(-1, 4, 1)]    // poison on a castle, poison-themed itself
    public void DamageIsScaledByTheme(int target, int theme, float expected)
    {
        Stage();
        var t = Target(target);
        float hp = t.hp;
        t.TakeDamage(theme, 10);
        Assert.Equal(expected, hp - t.hp, 3);
        Assert.Equal(((int)System.Math.Max(expected, 1)).ToString(), Get<TextMesh>("HurtDamage/damageCountLabel").text);
    }

    [Fact]
    public void ForestGuardianBeamHitsWithItsTheme()
    {
        Stage();
        Unit(31, 18, -1);
        var enemy = Unit(102, 21, -1);
        Run("wait 0.1", "event Chara_31 Attack");
        // Fire on light: the guardian's 22 in full, not halved as light on light.
        Assert.Equal(88, enemy.hp, 3);
    }

    // An instant kill ends a unit as a deadly hit does: counted (every enemy from 100 up) and no longer hit.
    [Fact]
    public void InstantKillCountsTheKillAndTurnsOffTheCollider()
    {
        Stage();
        var enemy = Unit(100, 22, -1);
        enemy.TakeInstantKill(100.01f);
        Assert.Equal(1, Launcher.killCount);
        Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
    }

    [Theory]
    [InlineData(0, 0, 20, 1.4f)]  // ally: loses all but item 42's percent
    [InlineData(107, 5, 0, 48)]   // fog unit: 30% + 2% a nuclear level
    [InlineData(-1, 5, 0, 300)]   // poison-themed castle: the same share
    [InlineData(102, 5, 0, 0)]    // other enemies: all of it
    public void GravityTakesAShareOfMaxHp(int target, int nuclearLevel, int item42, float expected)
    {
        Stage();
        Data.upgradeInfoList[17].upgrade_level = nuclearLevel;
        Data.itemInfoList[42].item_amount = item42;
        var t = Target(target);
        t.TakeDamage((int)eTheme.GRAVITY, 500);
        Assert.Equal(expected, t.hp, 3);
    }

    [Theory]
    [InlineData(3, 102.2f)] // the thief's dagger: 7% of its hit as poison, four ticks a second apart
    [InlineData(0, 105)]    // a stone: no poison
    public void OnlyTheDaggerPoisons(int thrower, float expected)
    {
        Stage();
        Data.itemInfoList[3].item_level = 1;
        Data.itemInfoList[3].item_amount = 20;
        Unit(thrower, 18, -1);
        var enemy = Unit(102, 19.5f, -1);
        Run("wait 0.1", $"event Chara_{thrower:00} Attack", "wait 0.5");
        Assert.Equal(105, enemy.hp, 3);
        Run("wait 4");
        Assert.Equal(expected, enemy.hp, 3);
    }

    [Theory]
    [InlineData(0, 0, 10)]
    [InlineData(0, 100, 15)]   // every roll of 1-100 crits
    [InlineData(108, 100, 9)]  // enemies never crit
    public void CriticalRateComesFromTheUpgrade(int id, int level, float expected)
    {
        Stage();
        Data.upgradeInfoList[2].upgrade_level = level;
        Assert.Equal(level, Data.GetCritacalRate());
        Assert.Equal(expected, Unit(id, 18, -1).CalculateCriticalDamage(), 3);
    }

    [Theory]
    [InlineData(0, 1.08f)]   // village: upgrade 6
    [InlineData(24, 1.02f)]  // forest: upgrade 3
    [InlineData(8, 1.04f)]   // sea: upgrade 4
    [InlineData(100, 1)]
    public void ThemeUpgradesRaiseTheirAllies(int id, float factor)
    {
        Stage();
        for (int i = 3; i <= 6; i++) Data.upgradeInfoList[i].upgrade_level = i - 2;
        var unit = Unit(id, 18, -1);
        var data = Data.GetUnitData(id);
        Assert.Equal(data.attack_damage * factor, unit.attackDamage, 3);
        Assert.Equal(data.hp * factor, unit.maxHp, 3);
    }
}
