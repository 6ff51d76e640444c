using System;
using System.Drawing;
using System.IO;
using WindowsApplication1;

/// <summary>Builds the data that the tests hand to the library.</summary>
internal static class Fixture
{
    /// <summary>Adds a string list that the library holds under libId, with these rows; returns its slot.</summary>
    public static int AddList(GameClass game, string library, int libId, params string[][] rows)
    {
        int slot = game.Data.StringListObj.Length;
        // The ID differs from the slot, so a slot used as an ID is caught.
        StringListClass list = new StringListClass { ID = 1000 + slot, Library = library, LibId = libId };
        foreach (string[] row in rows)
            list.AddRow(row);
        Array.Resize(ref game.Data.StringListObj, slot + 1);
        game.Data.StringListObj[slot] = list;
        return slot;
    }

    /// <summary>A row of width cells, "" but for the given column and value pairs.</summary>
    public static string[] Row(int width, params object[] cells)
    {
        string[] row = new string[width];
        for (int col = 0; col < width; col++)
            row[col] = "";
        for (int pair = 0; pair < cells.Length; pair += 2)
            row[(int)cells[pair]] = cells[pair + 1].ToString();
        return row;
    }

    /// <summary>
    /// Loads a transparent w x h picture with the given rectangles filled (rectangle and colour
    /// pairs) into BitmapStore, and gives it the next event picture index, which it returns.
    /// </summary>
    public static int EventPic(GameClass game, int w, int h, params object[] fills)
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        using (Bitmap bitmap = new Bitmap(w, h))
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                for (int pair = 0; pair < fills.Length; pair += 2)
                {
                    using (SolidBrush brush = new SolidBrush((Color)fills[pair + 1]))
                        g.FillRectangle(brush, (Rectangle)fills[pair]);
                }
            }
            bitmap.Save(file);
        }
        int picIndex = game.Data.EventPicNr.Length;
        Array.Resize(ref game.Data.EventPicNr, picIndex + 1);
        game.Data.EventPicNr[picIndex] = BitmapStore.AddFile(file);
        File.Delete(file);
        return picIndex;
    }
}
