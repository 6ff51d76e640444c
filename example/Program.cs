/*
 * Sets up a small game state in memory and runs two features on it. A face sheet is drawn, saved
 * and registered. String lists, a 4 x 4 map, a stocked location and a zone record are then filled
 * in. ZoneEconomy_ExposureEffects runs once on that zone, and the numbers before and after are
 * printed with the zone log. Last, the leader's portrait is saved at two sizes. AddList and Row
 * append the string lists and build their padded rows.
 */
using System;
using System.Drawing;
using WindowsApplication1;

/// <summary>
/// Builds a small scenario in code, runs one turn of exposure and feeding for its zone, and
/// draws its leader's portrait at two sizes.
/// </summary>
internal static class Program
{
    private static void Main()
    {
        GameClass game = new GameClass();
        DataClass data = game.Data;
        data.Round = 180;
        data.RegimeObj = new RegimeClass[] { new RegimeClass { id = 1, Red = 60, Green = 90, Blue = 200 } };

        // A face part sheet: the young face on the left, the aged one from x 101.
        string facePath = game.AppPath + "examplefaces.png";
        using (Bitmap sheet = new Bitmap(201, 61))
        {
            using (Graphics g = Graphics.FromImage(sheet))
            {
                // Each 50-wide ellipse is centred in its 100-pixel half: 25 to 75 on the left, 126
                // to 176 on the right.
                g.FillEllipse(Brushes.PeachPuff, 25, 0, 50, 60);
                g.FillEllipse(Brushes.Tan, 126, 0, 50, 60);
            }
            sheet.Save(facePath);
        }
        // Index 1 holds the number AddFile returned for the saved sheet; index 0 stays 0.
        data.EventPicNr = new int[] { 0, BitmapStore.AddFile(facePath) };

        // Leader 1 of regime 1 and group 1, born at round 0, relation 65, face part 1 on layer 1.
        AddList(game, "SE_Data", 196, Row(64, 0, 1, 5, 1, 6, 1, 13, 1, 16, 0, 20, 65, 61, 1, 62, 0));
        AddList(game, "SE_Data", 200, Row(10, 0, 1, 6, 0, 7, 200, 8, 150, 9, 60));
        AddList(game, "SE_Data", 438, Row(6, 0, 1, 3, 1, 4, 30, 5, 60));
        // These three lists are registered with no rows.
        AddList(game, "SE_Data", 310);
        AddList(game, "SE_Data", 306);
        AddList(game, "SE_Data", 143);

        // A 4 x 4 map, all zone 1, with its location at 1,1 and one asset at 2,2.
        data.MapObj = new MapClass[] { new MapClass(3, 3) };
        data.LocObj = new LocationClass[] { new LocationClass { X = 1, Y = 1 } };
        // The tests read item 7 as food and items 9 and 12 as colonists and recruits, so here that
        // is 25 food and 30 of the others.
        data.LocObj[0].items.list.Add(9, 20, 0, 0, 0, 0, 0, true, false);
        data.LocObj[0].items.list.Add(12, 10, 0, 0, 0, 0, 0, true, false);
        data.LocObj[0].items.list.Add(7, 25, 0, 0, 0, 0, 0, true, false);
        // Here radProtectPoints is lib var 0 and freefolk is lib var 1.
        data.LibVarObj = new LibVarClass[] { new LibVarClass { Name = "radProtectPoints", Library = "SE_Data" }, new LibVarClass { Name = "freefolk", Library = "SE_Data" } };
        AddList(game, "SE_Data", 187);
        // Column 1 holds the key and column 3 its value: 5 workers and 10 pop counted for each
        // live asset.
        AddList(game, "SE_Data", 166, Row(4, 1, "workerPoints", 3, 5), Row(4, 1, "popPoints", 3, 10));
        HelperEconomyData hed = new HelperEconomyData { zoneId = 1, regid = 1, regtype = 1, locNr = 0, pop = 40, worker = 20, freeFolk = 15, popHapiness = 60, workerHapiness = 55, atmosHazard = 2 };
        // One asset row: zone 1 in column 0, hex 2,2 in columns 3 and 4, then level 0, damage 100,
        // state 0 and condition 80 in columns 5, 6, 8 and 11.
        hed.slotAssets = AddList(game, "SE_Data", 900, Row(12, 0, 1, 3, 2, 4, 2, 5, 0, 6, 100, 8, 0, 11, 80));
        hed.slotZoneKeys = AddList(game, "SE_Data", 901, Row(3, 0, 1, 1, "radTreatmentPoints", 2, 2));
        hed.zones = new MapMatrix2(3, 3);
        hed.hexFreeFolk = new MapMatrix2(3, 3);
        hed.rad = new MapMatrix2(3, 3);
        hed.temperatures = new MapMatrix2(3, 3);
        // Both bounds are inclusive, so all 16 hexes are set.
        for (int x = 0; x <= 3; x++)
        {
            for (int y = 0; y <= 3; y++)
            {
                hed.zones.Value[x, y] = 1;
                hed.temperatures.Value[x, y] = -35;
                hed.rad.Value[x, y] = 1500;
            }
        }
        hed.hexFreeFolk.Value[3, 3] = 15;

        Console.WriteLine("Before: pop " + hed.pop + " (happiness " + hed.popHapiness + "), workers " + hed.worker + " (happiness " + hed.workerHapiness + "), free folk " + hed.freeFolk);
        // hed goes by ref, so the next line prints the numbers the step left in it.
        game.EventRelatedObj.ZoneEconomy_ExposureEffects(ref hed, "SE_Data");
        Console.WriteLine("After:  pop " + hed.pop + " (happiness " + hed.popHapiness + "), workers " + hed.worker + " (happiness " + hed.workerHapiness + "), free folk " + hed.freeFolk);
        StringListClass log = game.EventRelatedObj.ZoneLog;
        // Length serves as the last row index, so the loop is inclusive.
        for (int row = 0; row <= log.Length; row++)
            Console.WriteLine("  zone " + log.Data[row, 0] + ": " + log.Data[row, 1]);

        string portraitPath = game.AppPath + "portrait.png";
        game.CustomBitmapObj.DrawLeaderPortrait(1, 100, 140).Save(portraitPath);
        string smallPath = game.AppPath + "portrait_small.png";
        // Both size numbers are 1.5 times those of the first call.
        game.CustomBitmapObj.DrawLeaderPortrait(1, 150, 210, true, 3).Save(smallPath);
        Console.WriteLine("Portrait: " + portraitPath);
        Console.WriteLine("Portrait with relation: " + smallPath);
    }

    private static int AddList(GameClass game, string library, int libId, params string[][] rows)
    {
        // The current length becomes the new zero-based slot. The list's ID is one more than that
        // slot, and callers store the slot in fields such as hed.slotAssets.
        int slot = game.Data.StringListObj.Length;
        StringListClass list = new StringListClass { ID = slot + 1, Library = library, LibId = libId };
        foreach (string[] row in rows)
            list.AddRow(row);
        Array.Resize(ref game.Data.StringListObj, slot + 1);
        game.Data.StringListObj[slot] = list;
        return slot;
    }

    /// <summary>A row of width cells, "" but for the given column and value pairs.</summary>
    private static string[] Row(int width, params object[] cells)
    {
        string[] row = new string[width];
        for (int col = 0; col < width; col++)
            row[col] = "";
        // Cells come in pairs: an int column, then a value turned to text. Row(4, 1,
        // "workerPoints", 3, 5) gives "", "workerPoints", "", "5".
        for (int pair = 0; pair < cells.Length; pair += 2)
            row[(int)cells[pair]] = cells[pair + 1].ToString();
        return row;
    }
}
