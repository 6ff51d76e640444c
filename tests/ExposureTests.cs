/*
 * Checks ZoneEconomy_ExposureEffects against hand-traced numbers. Each test builds a fresh
 * GameClass and a 3 x 3 zone through Zone. It then adds assets, location items, temperatures,
 * radiation or lib var values, runs the step once, and reads back hed, the location's items, hex
 * lib vars and the zone log. Passing a hex and a percent runs the combat form on that one hex.
 * Rolls come from the shared static DrawMod.RandyNumber, seeded per test, and the assembly turns
 * off parallel test runs.
 */
using System;
using WindowsApplication1;
using Xunit;

public class ExposureTests
{
    /// <summary>
    /// A 3 x 3 map that is all zone 1, with its location at 1,1 and no hazard. Each live asset adds
    /// 10 pop and 5 workers to its hex, from the presentation keys; the rest stand on the location.
    /// </summary>
    private static HelperEconomyData Zone(GameClass game, int pop, int worker)
    {
        game.Data.MapObj = new MapClass[] { new MapClass(2, 2) };
        game.Data.LocObj = new LocationClass[] { new LocationClass { X = 1, Y = 1 } };
        // Here freefolk is lib var 0 and radProtectPoints is lib var 1, so SetHexLibVarValue(0,
        // ...) sets free folk and SetHexLibVarValue(1, ...) sets shield points in the tests below.
        game.Data.LibVarObj = new LibVarClass[] { new LibVarClass { Name = "freefolk", Library = "SE_Data" }, new LibVarClass { Name = "radProtectPoints", Library = "SE_Data" } };
        Fixture.AddList(game, "SE_Data", 187);
        Fixture.AddList(game, "SE_Data", 166, Fixture.Row(4, 1, "workerPoints", 3, 5), Fixture.Row(4, 1, "popPoints", 3, 10));
        // Both happiness values start at 50, so expected values below read as 50 minus the loss.
        HelperEconomyData hed = new HelperEconomyData { zoneId = 1, regid = 7, locNr = 0, pop = pop, worker = worker, popHapiness = 50, workerHapiness = 50 };
        hed.slotAssets = Fixture.AddList(game, "SE_Data", 900);
        hed.slotZoneKeys = Fixture.AddList(game, "SE_Data", 901);
        hed.zones = new MapMatrix2(2, 2);
        hed.hexFreeFolk = new MapMatrix2(2, 2);
        hed.rad = new MapMatrix2(2, 2);
        hed.temperatures = new MapMatrix2(2, 2);
        for (int x = 0; x <= 2; x++)
        {
            for (int y = 0; y <= 2; y++)
                hed.zones.Value[x, y] = 1;
        }
        return hed;
    }

    private static void Asset(GameClass game, HelperEconomyData hed, int x, int y, int protLevel, int damage, int condition)
    {
        // Columns: 0 zone, 3 and 4 hex, 5 level, 6 damage, 8 state with 0 as live, 11 condition.
        game.Data.StringListObj[hed.slotAssets].AddRow(Fixture.Row(12, 0, hed.zoneId, 3, x, 4, y, 5, protLevel, 6, damage, 8, 0, 11, condition));
    }

    private static string Log(GameClass game)
    {
        StringListClass log = game.EventRelatedObj.ZoneLog;
        string text = "";
        // Rows come out as zone, colon, text, which is the form the asserts search for.
        for (int row = 0; row <= log.Length; row++)
            text += log.Data[row, 0] + ": " + log.Data[row, 1] + "\n";
        return text;
    }

    private static int Item(GameClass game, int item)
    {
        // FindWeight gives 0 when the item is absent, so a fully lost stock reads 0.
        return game.Data.LocObj[0].items.list.FindWeight(item, -1, -1, -1, -1, -1);
    }

    private static void SetItem(GameClass game, int item, int amount)
    {
        // Add replaces the amount of an existing id rather than adding to it.
        game.Data.LocObj[0].items.list.Add(item, amount, 0, 0, 0, 0, 0, true, false);
    }

    [Fact]
    public void ExposureCutsHappinessAndNumbersAndLogsEachLoss()
    {
        GameClass game = new GameClass();
        DrawMod.RandyNumber = new Random(3);
        HelperEconomyData hed = Zone(game, 40, 25);
        Asset(game, hed, 0, 0, 0, 0, 100);
        Asset(game, hed, 2, 0, -1, 1000, 100);
        SetItem(game, 9, 10);
        hed.atmosHazard = 1;
        // At -5 the wrecked asset's hex gives the 1-point cold loss in the log; at -100 the sound
        // asset's hex gets no log line at all.
        hed.temperatures.Value[2, 0] = -5;
        hed.temperatures.Value[0, 0] = -100;
        hed.temperatures.Value[1, 1] = -80;
        hed.freeFolk = 100;
        hed.hexFreeFolk.Value[2, 2] = 100;
        // 20000 falls in band 9, which the radiation theory expects to leave 11 to 30 of each 100.
        hed.rad.Value[2, 2] = 20000;
        game.Data.MapObj[0].HexObj[2, 2].SetHexLibVarValue(0, 100);

        // Pop 40 is 10 on each asset and 20 on the location. Workers 25 are 5 on each asset and 15
        // on the location. The location's people all freeze, leaving 20 and 10.
        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");

        // The wrecked asset's 10 pop lose 2 + 1 happiness, weighted over the zone's 40; the 20 pop
        // of the location freeze; the sound asset keeps its hex warm and clean.
        Assert.Equal(20, hed.pop);
        Assert.Equal(20, hed.tempExposurePopLoss);
        Assert.Equal(49, hed.popHapiness);
        Assert.Equal(10, hed.worker);
        Assert.Equal(15, hed.tempExposureWorkerLoss);
        Assert.Equal(49, hed.workerHapiness);
        Assert.Equal(0, Item(game, 9));
        int freeFolkLeft = hed.hexFreeFolk.Value[2, 2];
        Assert.InRange(freeFolkLeft, 11, 30);
        Assert.Equal(100 - freeFolkLeft, hed.tempExposureFreeFolkLoss);
        Assert.Equal(freeFolkLeft, hed.freeFolk);
        Assert.Equal(freeFolkLeft, game.Data.MapObj[0].HexObj[2, 2].GetHexLibVarValue(0));
        string log = Log(game);
        // Log counts are heads times 100: 10 pop show as 1000, and 5 workers as 500.
        Assert.Contains("1: Hapiness for 1000 Pop in 2,0 decreased with 2 points due to exposure to Atmospheric Hazard Level 1.", log);
        Assert.Contains("1: Hapiness for 1000 Pop in 2,0 decreased with 1 points due to effective temperature below -5c.", log);
        Assert.Contains("1: Hapiness for 500 worker in 2,0 decreased with 2 points", log);
        Assert.Contains("1: Colonists/Recruits in 1,1 decreased with 1000 due to effective temperature below -80c.", log);
        Assert.Contains("1: Free Folk in 2,2 decreased with " + (100 - freeFolkLeft) * 100 + " due to to exposure to Radiation Hazard Level 9.", log);
        Assert.DoesNotContain("0,0", log);
    }

    [Fact]
    public void CombatKillOnOneHex()
    {
        GameClass game = new GameClass();
        HelperEconomyData hed = Zone(game, 30, 20);
        Asset(game, hed, 0, 0, 0, 0, 100);
        SetItem(game, 9, 10);

        // Hex 1,1 at 30 percent: 20 pop lose 6, 15 workers lose floor(4.5) = 4, and 10 recruits
        // lose 3. That leaves 24, 16 and 7.
        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data", 1, 1, -1, 30);

        // Only the location's 20 pop, 15 workers and 10 recruits are hit, each losing floor(30 %).
        Assert.Equal(24, hed.pop);
        Assert.Equal(16, hed.worker);
        Assert.Equal(7, Item(game, 9));
        string log = Log(game);
        Assert.Contains("Population in 1,1 decreased with 600 due to combat.", log);
        Assert.Contains("Workers in 1,1 decreased with 400 due to combat.", log);
        Assert.Contains("Colonists/Recruits in 1,1 decreased with 300 due to combat.", log);
        Assert.DoesNotContain("0,0", log);
    }

    /// <summary>Runs the step for a regime of type 1 whose location holds 30 of item 9, 10 of item 12 and the food.</summary>
    private static GameClass Feed(int food)
    {
        GameClass game = new GameClass();
        HelperEconomyData hed = Zone(game, 0, 0);
        hed.regtype = 1;
        SetItem(game, 9, 30);
        SetItem(game, 12, 10);
        SetItem(game, 7, food);
        // With no pop or workers, the 40 needed is one food for each of the 40 held as items 9 and
        // 12.
        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");
        return game;
    }

    [Fact]
    public void RecruitsAndColonistsEatFoodAndStarveByTheUnfedShare()
    {
        GameClass game = Feed(50);

        Assert.Equal(10, Item(game, 7));
        Assert.Equal(30, Item(game, 9));
        Assert.Equal(10, Item(game, 12));
        Assert.Contains("Recruits and Colonists consumed 40 food.", Log(game));
        // The location log row keyed 302 and item 7 holds what was eaten, and the row keyed 303
        // holds what was needed.
        Assert.Equal("40", game.Data.LocObj[0].Log.GetData2(0, 302, 1, 7, 3));
        Assert.Equal("40", game.Data.LocObj[0].Log.GetData2(0, 303, 1, 7, 3));

        // 10 food of 40 leaves three quarters unfed: 30 * 0.75 / 4 and 10 * 0.75 / 4, rounded up.
        game = Feed(10);

        Assert.Equal(0, Item(game, 7));
        // 5.625 rounds up to 6 and 1.875 up to 2, leaving 24 and 8.
        Assert.Equal(24, Item(game, 9));
        Assert.Equal(8, Item(game, 12));
        Assert.Contains("Recruits and Colonists had a lack of food and only consumed 10 of 40 of food needed.", Log(game));
        Assert.Equal("10", game.Data.LocObj[0].Log.GetData2(0, 302, 1, 7, 3));
        Assert.Equal("40", game.Data.LocObj[0].Log.GetData2(0, 303, 1, 7, 3));
    }

    [Fact]
    public void AssetsProtectTheirHexByLevelAndEffectivenessAndOnlyLiveAssetsCount()
    {
        GameClass game = new GameClass();
        DrawMod.RandyNumber = new Random(4);
        // The three live assets hold all 30 pop and 15 workers, 10 and 5 each, so the location hex
        // has none.
        HelperEconomyData hed = Zone(game, 30, 15);
        // Condition 60 and damage 200 leave 64 %: 175 degrees of warmth on level 0, 32 on level -1.
        Asset(game, hed, 0, 0, 0, 200, 60);
        Asset(game, hed, 2, 0, -1, 200, 60);
        Asset(game, hed, 2, 2, 0, 1000, 100);
        // A destroyed asset (state 1) adds no people and gives no protection.
        game.Data.StringListObj[hed.slotAssets].AddRow(Fixture.Row(12, 0, 1, 3, 0, 4, 2, 5, 0, 8, 1, 11, 100));
        // -100 plus 175 is well above the cold bands, so hex 0,0 has no log line. Hex 0,2 holds
        // only the destroyed asset and no one to hurt.
        hed.temperatures.Value[0, 0] = -100;
        hed.temperatures.Value[2, 0] = -95;
        hed.temperatures.Value[2, 2] = -70;
        hed.temperatures.Value[0, 2] = -100;

        // Pop 12 to 14 is 10 kept at 0,0, 2 to 4 kept at 2,0, and none at 2,2.
        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");

        // The worn asset on level -1 lifts -95 to -63, so its 10 pop keep 2 to 4; the wrecked
        // one's 10 freeze.
        Assert.InRange(hed.pop, 12, 14);
        string log = Log(game);
        Assert.DoesNotContain("0,0", log);
        Assert.DoesNotContain("0,2", log);
        Assert.Contains("Pop in 2,0 decreased with 13 points due to effective temperature below -63c.", log);
    }

    [Fact]
    public void TreatmentPointsAndShieldPointsAreSpentAndWrittenBack()
    {
        // 4 pop and 2 workers at 300 radiation: treatment covers the workers for 2 points and the
        // pop for 3 more, so nobody is hurt and 5 of the 10 zone points are left.
        GameClass game = new GameClass();
        HelperEconomyData hed = Zone(game, 4, 2);
        // Zone 1 goes in column 0, the key in column 1 and the points in column 2, the same cells
        // read back below.
        game.Data.StringListObj[hed.slotZoneKeys].AddRow("1", "radTreatmentPoints", "10");
        hed.rad.Value[1, 1] = 300;

        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");

        Assert.Equal("5", game.Data.StringListObj[hed.slotZoneKeys].GetData2(0, 1, 1, "radTreatmentPoints", 2));
        Assert.Equal(50, hed.popHapiness);
        Assert.Equal(50, hed.workerHapiness);

        // Shield points cover 800 each: 1 for the workers and 2 for the pop, 7 of 10 left on the hex.
        game = new GameClass();
        hed = Zone(game, 4, 2);
        // Lib var 1 is radProtectPoints in this fixture.
        game.Data.MapObj[0].HexObj[1, 1].SetHexLibVarValue(1, 10);
        hed.rad.Value[1, 1] = 300;

        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");

        Assert.Equal(7, game.Data.MapObj[0].HexObj[1, 1].GetHexLibVarValue(1));
        Assert.Equal(50, hed.popHapiness);
        Assert.Equal(50, hed.workerHapiness);

        // Without either, band 3 costs 3 happiness.
        game = new GameClass();
        hed = Zone(game, 4, 2);
        hed.rad.Value[1, 1] = 300;

        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");

        Assert.Equal(47, hed.popHapiness);
        Assert.Equal(47, hed.workerHapiness);
    }

    /// <summary>
    /// Band thresholds sit just above 50, 100, 400, 800 and 12800. With the whole zone of 100 on
    /// one hex, happiness falls by the level weighted by the share left. At 401 with 95 left,
    /// round(4 * 0.95) = 4, so happiness ends at 46.
    /// </summary>
    [Theory]
    [InlineData(50, 0, 100, 100)]
    [InlineData(51, 1, 100, 100)]
    [InlineData(101, 2, 100, 100)]
    [InlineData(401, 4, 91, 100)]
    [InlineData(801, 5, 86, 95)]
    [InlineData(12801, 9, 11, 30)]
    public void RadiationBandsSetHappinessLossAndHeadLoss(int rad, int level, int minPop, int maxPop)
    {
        GameClass game = new GameClass();
        DrawMod.RandyNumber = new Random(1);
        HelperEconomyData hed = Zone(game, 100, 0);
        hed.rad.Value[1, 1] = rad;

        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");

        Assert.InRange(hed.pop, minPop, maxPop);
        // Math.Round here rounds halves to even, its default.
        Assert.Equal(50 - (int)Math.Round(level * hed.pop / 100.0), hed.popHapiness);
    }

    /// <summary>
    /// Each band's percent range goes to Random.Next, whose upper bound is exclusive, so -25 takes
    /// 0 to 9 of each 100.
    /// </summary>
    [Theory]
    [InlineData(-25, 0, 10)]
    [InlineData(-35, 5, 15)]
    [InlineData(-45, 20, 30)]
    [InlineData(-55, 40, 60)]
    [InlineData(-65, 65, 85)]
    public void EachColdBandTakesItsLoss(int temperature, int minPercent, int maxPercent)
    {
        GameClass game = new GameClass();
        DrawMod.RandyNumber = new Random(2);
        HelperEconomyData hed = Zone(game, 100, 100);
        SetItem(game, 9, 100);
        hed.temperatures.Value[1, 1] = temperature;

        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");

        // The rolls come in the step's order: population, then workers, then colonists.
        Random rolls = new Random(2);
        // A second Random with the same seed matches the step only if the step draws exactly once
        // per group with these bounds.
        Assert.Equal(100 - rolls.Next(minPercent, maxPercent), hed.pop);
        Assert.Equal(100 - rolls.Next(minPercent, maxPercent), hed.worker);
        Assert.Equal(100 - rolls.Next(minPercent, maxPercent), Item(game, 9));
        string log = Log(game);
        Assert.Contains("Population in 1,1 decreased with " + (100 - hed.pop) * 100 + " due to effective temperature below " + temperature + "c.", log);
        Assert.Contains("Workers in 1,1 decreased with " + (100 - hed.worker) * 100 + " due to effective temperature below " + temperature + "c.", log);
    }

    [Fact]
    public void ColonistLossIsSplitBetweenItems9And12()
    {
        GameClass game = new GameClass();
        HelperEconomyData hed = Zone(game, 10, 0);
        SetItem(game, 9, 30);
        SetItem(game, 12, 10);

        // 20 percent of 40 colonists is 8, split as 6 from item 9 and 2 from item 12 in the 30 to
        // 10 ratio.
        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data", 1, 1, -1, 20);

        Assert.Equal(24, Item(game, 9));
        Assert.Equal(8, Item(game, 12));

        game = new GameClass();
        hed = Zone(game, 10, 0);
        SetItem(game, 12, 10);

        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data", 1, 1, -1, 20);

        Assert.Equal(8, Item(game, 12));
        // With no item 9 present, the loss comes only from item 12, and no item 9 entry is
        // created.
        Assert.Equal(-1, game.Data.LocObj[0].items.list.FindNr(9, -1, -1, -1, -1, -1));
    }

    [Fact]
    public void FreeFolkLibVarIsLoweredAndFlooredAtZero()
    {
        GameClass game = new GameClass();
        HelperEconomyData hed = Zone(game, 0, 0);
        hed.freeFolk = 10;
        hed.hexFreeFolk.Value[2, 2] = 10;
        game.Data.MapObj[0].HexObj[2, 2].SetHexLibVarValue(0, 3);

        // Half of hex 2,2's 10 free folk go, which is 5. The lib var of 3 drops by 5 and stops at
        // 0.
        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data", 2, 2, -1, 50);

        Assert.Equal(5, hed.hexFreeFolk.Value[2, 2]);
        Assert.Equal(5, hed.freeFolk);
        Assert.Equal(5, hed.tempExposureFreeFolkLoss);
        Assert.Equal(0, game.Data.MapObj[0].HexObj[2, 2].GetHexLibVarValue(0));
    }
}
