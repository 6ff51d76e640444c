/*
 * Checks the lookup helpers: finding a string list by library and id, reading and writing its
 * cells by one to three key columns, SimpleList's replace and add rules, and the seeded weighted
 * pick.
 */
using System;
using WindowsApplication1;
using Xunit;

public class LookupTests
{
    [Fact]
    public void StringListFoundByLibraryAndIdAndCellsByOneTwoAndThreeKeys()
    {
        GameClass game = new GameClass();
        // The same id 196 in another library, so the lookup has to match the library as well.
        Fixture.AddList(game, "SE_Trade", 196, Fixture.Row(4, 0, 1, 3, "trade"));
        int slot = Fixture.AddList(game, "SE_Data", 196,
            Fixture.Row(4, 0, 1, 1, "leader", 2, 7, 3, "first"),
            Fixture.Row(4, 0, 2, 1, "leader", 2, 7, 3, "second"),
            Fixture.Row(4, 0, 2, 1, "leader", 2, 8, 3, "third"));

        // CheckStringlistID yields the list's ID, and GetStringListByID maps it back to the
        // zero-based slot AddList returned.
        Assert.Equal(slot, game.HandyFunctionsObj.GetStringListByID(game.EventRelatedObj.CheckStringlistID("SE_Data", 196, 0, 0)));
        Assert.Equal(-1, game.EventRelatedObj.CheckStringlistID("SE_Data", 197, 0, 0));
        Assert.Equal(-1, game.HandyFunctionsObj.GetStringListByID(-1));
        StringListClass list = game.Data.StringListObj[slot];
        Assert.Equal("first", list.GetData(2, 7, 3));
        // The first row with 2 in column 0 and "leader" in column 1 is the second row, even though
        // row three also matches.
        Assert.Equal("second", list.GetData2(0, 2, 1, "leader", 3));
        Assert.Equal("third", list.GetData3(0, 2, 1, "leader", 2, 8, 3));
        // A miss gives "", not null.
        Assert.Equal("", list.GetData(0, 3, 3));
        Assert.Equal("", list.GetData2(0, 1, 2, 8, 3));
        Assert.Equal("", list.GetData3(0, 1, 1, "leader", 2, 8, 3));
        Assert.Equal(2, list.FindRow(2, 8));
        Assert.Equal(-1, list.FindRow(2, 9));

        // Only the row with 2 in column 0 and 8 in column 2 changes; row 1, which shares column 0,
        // keeps "second".
        list.SetData2(0, 2, 2, 8, 3, 42, false);
        Assert.Equal("42", list.GetData(2, 8, 3));
        Assert.Equal("second", list.Data[1, 3]);
    }

    [Fact]
    public void AddReplacesAndAddWeightAddsForAnExistingId()
    {
        SimpleList list = new SimpleList();
        list.Add(7, 50, 1, 2, 0, 0, 0, true, false);
        list.Add(9, 30, 0, 0, 0, 0, 0, true, false);
        list.Add(7, 10, 3, 4, 0, 0, 0, true, false);
        list.AddWeight(9, 5, 8, 8, 0, 0, 0, true, false, false);
        list.AddWeight(12, 6, 5, 5, 0, 0, 0, true, false, false);

        // Add on an existing id replaced both weight and data. AddWeight added 5 to 30 but kept
        // data 0. Id 12 is new at slot 2. Counter is the last slot index, so three entries give 2.
        Assert.Equal(2, list.Counter);
        Assert.Equal(10, list.FindWeight(7, -1, -1, -1, -1, -1));
        Assert.Equal(3, list.Data1[list.FindNr(7, -1, -1, -1, -1, -1)]);
        Assert.Equal(35, list.FindWeight(9, -1, -1, -1, -1, -1));
        Assert.Equal(0, list.Data1[list.FindNr(9, -1, -1, -1, -1, -1)]);
        Assert.Equal(2, list.FindNr(12, -1, -1, -1, -1, -1));
        Assert.Equal(0, list.FindWeight(13, -1, -1, -1, -1, -1));
        Assert.Equal(-1, list.FindNr(13, -1, -1, -1, -1, -1));
    }

    [Fact]
    public void WeightedPickFollowsTheSeedAndTheWeights()
    {
        SimpleList list = new SimpleList();
        Assert.Equal(-1, list.GetRandomSlotbasedOnWeightWithSeed(5));
        list.Add(1, 0, 0, 0, 0, 0, 0, true, false);
        // Zero-weight entries alone give -1, like an empty list.
        Assert.Equal(-1, list.GetRandomSlotbasedOnWeightWithSeed(5));
        list.Add(2, 10, 0, 0, 0, 0, 0, true, false);
        list.Add(3, 0, 0, 0, 0, 0, 0, true, false);
        Assert.Equal(1, list.GetRandomSlotbasedOnWeightWithSeed(5));
        for (int id = 4; id <= 9; id++)
            list.Add(id, 10, 0, 0, 0, 0, 0, true, false);
        // The same seed always gives the same slot, and the zero-weight slots 0 and 2 are never
        // picked.
        for (int seed = 0; seed < 20; seed++)
        {
            int slot = list.GetRandomSlotbasedOnWeightWithSeed(seed);
            Assert.Equal(slot, list.GetRandomSlotbasedOnWeightWithSeed(seed));
            Assert.NotEqual(0, slot);
            Assert.NotEqual(2, slot);
        }
    }
}
