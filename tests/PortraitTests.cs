using System;
using System.Drawing;
using System.IO;
using WindowsApplication1;
using Xunit;

public class PortraitTests
{
    private static readonly Color Blue = Color.FromArgb(0, 0, 255);
    private static readonly Color Yellow = Color.FromArgb(255, 255, 0);
    private static readonly Color Magenta = Color.FromArgb(255, 0, 255);
    private static readonly Color Cyan = Color.FromArgb(0, 255, 255);
    private static readonly Color Orange = Color.FromArgb(255, 128, 0);
    private static readonly Color Purple = Color.FromArgb(128, 0, 255);
    private static readonly Color Grey = Color.FromArgb(100, 100, 100);
    private static readonly Color White = Color.FromArgb(255, 255, 255);
    private static readonly Color Red = Color.FromArgb(255, 0, 0);

    private GameClass game = new GameClass();
    private int leaderSlot;
    private int partSlot;

    /// <summary>
    /// Regime 4 (slot 0, green, a 20 px red symbol) and regime 5 (slot 1, white, a 40 px blue
    /// symbol); group 1 is red; both regimes dress in uniform set 3: cyan, orange and purple
    /// uniforms over the lowest 20 rows in columns 7, 8 and 9. Part 5 is a 20 px face at top 40,
    /// blue when young and yellow when aged; parts 6 and 7 are the face and the magenta hair
    /// of people group 2.
    /// </summary>
    public PortraitTests()
    {
        int symbol4 = Fixture.EventPic(game, 20, 20, new Rectangle(0, 0, 20, 20), Red);
        int symbol5 = Fixture.EventPic(game, 40, 40, new Rectangle(0, 0, 40, 40), Blue);
        game.Data.RegimeObj = new RegimeClass[]
        {
            new RegimeClass { id = 4, Green = 255, SymbolSpriteNr = game.Data.EventPicNr[symbol4] },
            new RegimeClass { id = 5, Red = 255, Green = 255, Blue = 255, SymbolSpriteNr = game.Data.EventPicNr[symbol5] }
        };
        int face = Fixture.EventPic(game, 201, 21, new Rectangle(0, 0, 100, 20), Blue, new Rectangle(101, 0, 100, 20), Yellow);
        int hair = Fixture.EventPic(game, 201, 21, new Rectangle(0, 0, 201, 20), Magenta);
        int[] uniforms = new int[3];
        Color[] colours = { Cyan, Orange, Purple };
        for (int index = 0; index <= 2; index++)
            uniforms[index] = Fixture.EventPic(game, 100, 140, new Rectangle(0, 120, 100, 20), colours[index]);
        leaderSlot = Fixture.AddList(game, "SE_Data", 196);
        Fixture.AddList(game, "SE_Data", 200, Fixture.Row(10, 0, 1, 6, 99, 7, 255, 8, 0, 9, 0));
        partSlot = Fixture.AddList(game, "SE_Data", 438,
            Fixture.Row(6, 0, 5, 3, face, 4, 40, 5, 20),
            Fixture.Row(6, 0, 6, 1, 2, 2, 1, 3, face, 4, 40, 5, 20),
            Fixture.Row(6, 0, 7, 1, 2, 2, 5, 3, hair, 4, 0, 5, 20));
        Fixture.AddList(game, "SE_Data", 310, Fixture.Row(10, 0, 3, 7, uniforms[0], 8, uniforms[1], 9, uniforms[2]));
        Fixture.AddList(game, "SE_Data", 306, Fixture.Row(2, 0, 2, 1, 3));
        Fixture.AddList(game, "SE_Data", 143, Fixture.Row(3, 0, 4, 2, 2), Fixture.Row(3, 0, 5, 2, 2));
    }

    /// <summary>A leader row of regime 4, with the given column and value pairs.</summary>
    private void Leader(int charId, params object[] cells)
    {
        string[] row = Fixture.Row(64, cells);
        row[0] = charId.ToString();
        row[5] = "4";
        game.Data.StringListObj[leaderSlot].AddRow(row);
    }

    private static void AssertColour(Color expected, Color actual)
    {
        Assert.InRange(actual.R, Math.Max(0, expected.R - 25), Math.Min(255, expected.R + 25));
        Assert.InRange(actual.G, Math.Max(0, expected.G - 25), Math.Min(255, expected.G + 25));
        Assert.InRange(actual.B, Math.Max(0, expected.B - 25), Math.Min(255, expected.B + 25));
    }

    [Fact]
    public void LayeredLeaderHasFaceGroupBackgroundAndUniformByRole()
    {
        Leader(1, 6, 3, 13, 1, 61, 5);
        Leader(2, 6, 5, 13, 1, 61, 5);
        Leader(3, 6, 1, 13, 1, 61, 5);

        Bitmap portrait = game.CustomBitmapObj.DrawLeaderPortrait(1, 100, 140);

        Assert.Equal(new Size(100, 140), portrait.Size);
        AssertColour(Blue, portrait.GetPixel(50, 40));
        // The grey background with red group 1: offsets +0.25, -0.25, -0.25.
        AssertColour(Color.FromArgb(192, 64, 64), portrait.GetPixel(50, 39));
        AssertColour(Purple, portrait.GetPixel(50, 130));
        AssertColour(Orange, game.CustomBitmapObj.DrawLeaderPortrait(2, 100, 140).GetPixel(50, 130));
        AssertColour(Cyan, game.CustomBitmapObj.DrawLeaderPortrait(3, 100, 140).GetPixel(50, 130));
        // A unit with no historical unit gives no uniform variant.
        game.Data.UnitObj = new UnitClass[] { new UnitClass() };
        game.Data.UnitCounter = 0;
        AssertColour(Purple, game.CustomBitmapObj.DrawLeaderPortrait(1, 100, 140, fromUnr: 0).GetPixel(50, 130));
    }

    [Fact]
    public void NamedPortraitFileReplacesTheLayeredFace()
    {
        string folder = game.AppPath + "graphics/shadow/portraits/";
        Directory.CreateDirectory(folder);
        using (Bitmap file = new Bitmap(100, 140))
        {
            using (Graphics g = Graphics.FromImage(file))
                g.Clear(Orange);
            file.Save(folder + "testleader.png");
        }
        Leader(1, 12, "testleader.png", 13, 1, 61, 5);

        Bitmap portrait = game.CustomBitmapObj.DrawLeaderPortrait(1, 100, 140);

        AssertColour(Orange, portrait.GetPixel(50, 45));
        AssertColour(Orange, portrait.GetPixel(50, 130));
    }

    [Fact]
    public void PeoplePortraitWearsTheUniformEventPictureInTheRegimeColour()
    {
        // Column 1 for people type 2; its second row is white, tinted green by regime 4.
        int uniform = Fixture.EventPic(game, 200, 280, new Rectangle(0, 0, 100, 280), Red, new Rectangle(100, 120, 100, 20), Grey, new Rectangle(100, 240, 100, 20), White);

        Bitmap portrait = game.CustomBitmapObj.DrawLeaderPortrait(-1, 100, 140, false, 0, 2, 1, 2, 4, 1, uniform);

        AssertColour(Color.FromArgb(0, 255, 0), portrait.GetPixel(50, 110));
        AssertColour(Grey, portrait.GetPixel(50, 130));
        Assert.Equal(0, portrait.GetPixel(50, 80).A);
        AssertColour(Magenta, portrait.GetPixel(50, 10));
    }

    [Fact]
    public void ScaledPortraitHasRelationBarAndChangeBadge()
    {
        Leader(1, 13, 1, 20, 80, 61, 5);

        Bitmap portrait = game.CustomBitmapObj.DrawLeaderPortrait(1, 200, 100, true, 5);
        Bitmap noBadge = game.CustomBitmapObj.DrawLeaderPortrait(1, 200, 100, true, 0);

        Assert.Equal(new Size(200, 100), portrait.Size);
        // The thin bar of a low portrait runs 155 px from x 3 and ends in green.
        Color barEnd = portrait.GetPixel(156, 90);
        Assert.True(barEnd.G > 100 & barEnd.R < 40 & barEnd.B < 40, barEnd.ToString());
        // The badge's dark block reaches the right edge.
        Color badge = portrait.GetPixel(199, 94);
        Color plain = noBadge.GetPixel(199, 94);
        Assert.True(badge.R + badge.G + badge.B < plain.R + plain.G + plain.B - 100, badge + " " + plain);
    }

    [Fact]
    public void BlackBackgroundOfRelChangeMinus999CoversASmallPortraitWhole()
    {
        Leader(1);

        Bitmap portrait = game.CustomBitmapObj.DrawLeaderPortrait(1, 50, 70, false, -999);

        // Outside the top-left quarter, above the uniform rows and the corner symbol.
        Assert.Equal(Color.FromArgb(255, 0, 0, 0), portrait.GetPixel(40, 30));
    }

    [Fact]
    public void FaceAgesFromTheYoungColumnToTheAgedColumn()
    {
        Leader(1, 61, 5);
        Leader(2, 16, -396, 61, 5);

        AssertColour(Blue, game.CustomBitmapObj.DrawLeaderPortrait(1, 100, 140).GetPixel(50, 45));
        // Age 66: only the aged column, a little desaturated.
        AssertColour(Yellow, game.CustomBitmapObj.DrawLeaderPortrait(2, 100, 140).GetPixel(50, 45));
    }

    [Fact]
    public void PeopleLoseTheirHairLayerUnlessHairIsAllowed()
    {
        Bitmap bald = game.CustomBitmapObj.DrawLeaderPortrait(-1, 100, 140, false, 0, 2, 1, 1, 4, 0);
        Bitmap haired = game.CustomBitmapObj.DrawLeaderPortrait(-1, 100, 140, false, 0, 2, 1, 1, 4, 1);

        Assert.Equal(0, bald.GetPixel(50, 10).A);
        AssertColour(Magenta, haired.GetPixel(50, 10));
    }

    [Fact]
    public void UniformSheetOfOneRowIsNotTinted()
    {
        int uniform = Fixture.EventPic(game, 200, 140, new Rectangle(100, 120, 100, 20), Grey);

        Bitmap portrait = game.CustomBitmapObj.DrawLeaderPortrait(-1, 100, 140, false, 0, 2, 1, 2, 4, 1, uniform);

        Assert.Equal(0, portrait.GetPixel(50, 110).A);
        AssertColour(Grey, portrait.GetPixel(50, 130));
    }

    [Theory]
    [InlineData(75, 0, 128, 0)]
    [InlineData(74, 255, 255, 0)]
    [InlineData(49, 0, 0, 255)]
    [InlineData(24, 255, 0, 0)]
    public void RelationBarTakesTheColourOfItsBand(int relation, int red, int green, int blue)
    {
        Leader(1, 20, relation);

        Bitmap portrait = game.CustomBitmapObj.DrawLeaderPortrait(1, 400, 560, true);

        int barWidth = (int)Math.Round(392 * (relation / 100.0));
        AssertColour(Color.FromArgb(red, green, blue), portrait.GetPixel(4 + barWidth - 3, 548));
    }

    [Fact]
    public void ForeignLeaderOfSlotZeroGetsItsOwnSymbolWholeAndInTheCorner()
    {
        game.Data.Turn = 1;
        Leader(1);

        // The background is regime 4's green; its symbol, red, is stretched over 140 px from x -20
        // at 12 %, read at its own 20 px size.
        Color watermark = game.CustomBitmapObj.DrawLeaderPortrait(1, 100, 140).GetPixel(80, 100);
        Assert.InRange(watermark.R, 20, 45);
        Assert.InRange(watermark.G, 100, 125);
        // At 50 x 70 the symbol takes the lower right 20 px at 60 %.
        Color corner = game.CustomBitmapObj.DrawLeaderPortrait(1, 50, 70).GetPixel(40, 60);
        Assert.True(corner.R > 140 & corner.G < 80, corner.ToString());
    }
}
