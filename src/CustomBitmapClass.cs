/*
 * Builds a character portrait bitmap, either by handing off to a newer renderer or by compositing
 * it here from game string-list data. The method first reads the character's row and then picks a
 * regime and an age. It then draws a 100x140 canvas in a fixed order: a background or a whole
 * picture file, five face-part layers blended by age, a uniform with an optional regime tint, and
 * trade marks. Random choices come from generators with fixed seeds (character id, game id, people
 * id), so they repeat between calls. Finally the canvas is returned as is, or copied to the
 * requested size with a relation bar and regime symbol added on that copy.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace WindowsApplication1
{
    public partial class CustomBitmapClass
    {
        /// <summary>
        /// Returns a bitmap of size w by h that the caller owns. At 100x140 without a relation bar,
        /// this is the working canvas itself. charId selects the character's row in the leader
        /// list. isPeoplePortraitGroup above 0 switches to a generic portrait whose parts are
        /// picked from the part list by group, with isPeopleType fixing the age and uniform column.
        /// relChange of -999 asks for a black backdrop; other values are shown as a delta beside
        /// the relation bar. fromUnr, when not -1, names a unit whose historical value 13 picks a
        /// uniform variant.
        /// </summary>
        public System.Drawing.Bitmap DrawLeaderPortrait(int charId, int w, int h, bool showRelation = false, int relChange = 0, int isPeoplePortraitGroup = -1, int isPeopleId = -1, int isPeopleType = -1, int isRegId = -1, int isAllowHair = -1, int isUniformEventPic = -1, int sfNr = -1, bool transBG = false, bool neverNewGfx = false, int fromUnr = -1)
        {
            int groupId = 0;
            int specialCode = 0;
            int hairFlag = 0;
            int birthRound = 0;
            int relation = 0;
            int homeRegimeId = 0;
            int regimeId = 0;
            int dataColumn = 0;
            int partId = 0;
            int partRow = 0;
            int partPic = 0;
            int partTop = 0;
            int partHeight = 0;
            float youngAlpha = 0.0f;
            float agedAlpha = 0.0f;
            // The newer renderer is tried only for charId above 0, sfNr of -1 and neverNewGfx
            // false. Column 63 of the character's row must also hold a positive value; otherwise
            // drawing falls through to the layered path below.
            if (game.HandyFunctionsObj.useNewGfxPortrait() & charId > 0 & neverNewGfx == false & sfNr == -1)
            {
                int newGfxListId = DrawMod.TGame.HandyFunctionsObj.GetStringListByID(DrawMod.TGame.EventRelatedObj.CheckStringlistID("SE_Data", 196, 0, 0));
                int newGfx = (int)Math.Round(Conversion.Val(game.Data.StringListObj[newGfxListId].GetData(0, charId, 63)));
                if (newGfx > 0)
                    return this.DrawLeaderPortrait_NewGfx(charId, w, h, showRelation, relChange, isPeoplePortraitGroup, isPeopleId, isPeopleType, isRegId, isAllowHair, isUniformEventPic, sfNr, transBG, false);
            }
            string listSection = "SE_Data";
            // These six list indices are resolved once here and reused by every later lookup in
            // the method.
            int groupListId = DrawMod.TGame.HandyFunctionsObj.GetStringListByID(DrawMod.TGame.EventRelatedObj.CheckStringlistID(listSection, 200, 0, 0));
            int leaderListId = DrawMod.TGame.HandyFunctionsObj.GetStringListByID(DrawMod.TGame.EventRelatedObj.CheckStringlistID(listSection, 196, 0, 0));
            int partListId = DrawMod.TGame.HandyFunctionsObj.GetStringListByID(DrawMod.TGame.EventRelatedObj.CheckStringlistID(listSection, 438, 0, 0));
            int uniformListId = DrawMod.TGame.HandyFunctionsObj.GetStringListByID(DrawMod.TGame.EventRelatedObj.CheckStringlistID(listSection, 310, 0, 0));
            int uniformSetListId = DrawMod.TGame.HandyFunctionsObj.GetStringListByID(DrawMod.TGame.EventRelatedObj.CheckStringlistID(listSection, 306, 0, 0));
            int regimeListId = DrawMod.TGame.HandyFunctionsObj.GetStringListByID(DrawMod.TGame.EventRelatedObj.CheckStringlistID(listSection, 143, 0, 0));
            // Generic portraits skip the character row, so birth round, group, special code,
            // regime, hair flag, relation and home regime all stay 0 for them.
            if (isPeoplePortraitGroup < 1)
            {
                birthRound = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 16)));
                groupId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 13)));
                specialCode = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 14)));
                regimeId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 5)));
                hairFlag = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 15)));
                relation = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 20)));
                homeRegimeId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 26)));
            }
            // leaderKind and portraitFile are read on every call, generic portraits included.
            // leaderKind 1 switches on the trade colours, the recoloured uniform and the random
            // styling further down.
            int leaderKind = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 8)));
            string portraitFile = game.Data.StringListObj[leaderListId].GetData(0, charId, 12);
            // The regime falls back to the home regime when column 5 gives none, and an isRegId of
            // 0 or more overrides both.
            if (regimeId < 1 & homeRegimeId > 0)
                regimeId = homeRegimeId;
            if (isRegId > -1)
                regimeId = isRegId;
            // Later code treats a regimeById of -1 as no regime and compares it with
            // game.Data.Turn to tell own characters from foreign ones. The uniform set is reached
            // through the regime row's column 2 and then the uniform-set list.
            int regimeById = game.HandyFunctionsObj.GetRegimeByID(regimeId);
            int regimeGroupId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[regimeListId].GetData(0, regimeId, 2)));
            int uniformSetId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[uniformSetListId].GetData(0, regimeGroupId, 1)));
            // Age counts six rounds per year. With Round 150 and birth round 60 the character is
            // round(90 / 6) = 15. Generic portraits replace this value below.
            int roundsAlive = game.Data.Round - birthRound;
            int age = (int)Math.Round(roundsAlive / 6.0);
            // Both generators are seeded from charId, so hair style, hair-loss age, colours and
            // style rolls repeat for the same character. random2 is drawn from at several later
            // points in a fixed order, so adding or removing one call shifts every value drawn
            // after it.
            Random random1 = new Random(charId);
            Random random2 = new Random(charId * 442);
            // hairStyle is 1 or 2. It decides which of layers 2 and 3 turns aged first, and it
            // feeds the hair-loss rule. hairLossAge starts between 30 and 59. A roll of 61 to 99
            // sets it to 0, which hides layer 5 at any positive age when the rule applies.
            // Otherwise a second roll above 50 sets it to 999, which never hides layer 5.
            int hairStyle = random1.Next(1, 3);
            int hairLossAge = random1.Next(30, 60);
            if (random1.Next(0, 100) > 60)
                hairLossAge = 0;
            else if (random1.Next(0, 100) > 50)
                hairLossAge = 999;
            // Generic portraits get a fixed age by type: 18 for type 1, 32 for types 2 and 12, 50
            // for types 3 and 13, 60 for types 4 and 14, and 30 otherwise. The hair-loss age
            // becomes 50, or 10 when isAllowHair is below 1; the layer-5 rule then hides that
            // layer for any such portrait older than 10.
            if (isPeoplePortraitGroup > 0)
            {
                age = 30;
                if (isPeopleType == 1)
                    age = 18;
                if (isPeopleType == 2)
                    age = 32;
                if (isPeopleType == 3)
                    age = 50;
                if (isPeopleType == 4)
                    age = 60;
                if (isPeopleType == 12)
                    age = 32;
                if (isPeopleType == 13)
                    age = 50;
                if (isPeopleType == 14)
                    age = 60;
                hairLossAge = 50;
                if (isAllowHair < 1)
                    hairLossAge = 10;
                hairStyle = 2;
            }
            // Everything is composed at a native 100x140 in premultiplied ARGB, starting fully
            // transparent; scaling to w by h happens only at the end.
            System.Drawing.Bitmap canvas = new System.Drawing.Bitmap(100, 140, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            canvas.SetResolution(DrawMod.DPIx, DrawMod.DPIy);
            System.Drawing.Graphics canvasGraphics = System.Drawing.Graphics.FromImage(canvas);
            canvasGraphics.Clear(System.Drawing.Color.Transparent);
            // background holds the background, and each pass of the layer loop composites onto it.
            // It is only cleared explicitly on the transparent path. On the other paths a
            // background image is drawn first.
            System.Drawing.Bitmap background = new System.Drawing.Bitmap(100, 140, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            background.SetResolution(DrawMod.DPIx, DrawMod.DPIy);
            System.Drawing.Graphics backgroundGraphics = System.Drawing.Graphics.FromImage(background);
            int uniformVariant = 0;
            int seedOffset = 0;
            // seedOffset varies the generic part picks by uniform variant. Variant 3 with GameID
            // 12345 gives round(3 * 12.345) = 37. It stays 0 when no unit is given, the unit has
            // no historical record, or the value read is 0 or less.
            if (fromUnr > -1 && game.Data.UnitObj[fromUnr].Historical > -1)
            {
                int hisVar = game.Data.HistoricalUnitObj[game.Data.UnitObj[fromUnr].Historical].GiveHisVarValue(13);
                if (hisVar > 0)
                    uniformVariant = hisVar;
                seedOffset = (int)Math.Round(uniformVariant * (game.Data.GameID / 1000.0));
            }
            // A uniform picture for a character that is not a generic portrait marks the call with
            // group 9999. From here on the call takes the generic paths: a transparent background,
            // parts picked from the part list for group 9999, a uniform drawn even without parts,
            // and no relation bar. The age and character data read above stay in use.
            if (isUniformEventPic > 0 && isPeoplePortraitGroup < 1)
                isPeoplePortraitGroup = 9999;
            bool fromFile = false;
            System.Drawing.Bitmap image;
            float red;
            float green;
            float blue;
            // A named file longer than three characters replaces the whole layered face, and
            // fromFile then skips the background, layers and uniform. The trade marks, relation
            // bar and regime symbol are still added.
            if (portraitFile.Length > 3)
            {
                // The file is read from graphics/shadow/portraits under AppPath and drawn at the
                // canvas origin. FileMode.Open throws when the file does not exist, and that
                // exception leaves this method.
                System.IO.FileStream fileStream = new System.IO.FileStream(game.AppPath + "graphics/shadow/portraits/" + portraitFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.Drawing.Bitmap portraitBitmap = (System.Drawing.Bitmap)System.Drawing.Image.FromStream(fileStream);
                portraitBitmap.SetResolution(DrawMod.DPIx, DrawMod.DPIy);
                fileStream.Close();
                fileStream.Dispose();
                DrawMod.DrawSimple(ref canvasGraphics, ref portraitBitmap, 0, 0);
                portraitBitmap.Dispose();
                fromFile = true;
            }
            if (!fromFile)
            {
                // The first matching case picks the background. It is transparent for generic
                // portraits or transBG, and uses trade colours for leaderKind 1. relChange -999
                // gives a black block, and a regime other than the one at game.Data.Turn gives
                // regime colours. Own characters in a group get group colours, and all others get
                // the plain image.
                if (isPeoplePortraitGroup > 0 | transBG)
                {
                    backgroundGraphics.Clear(System.Drawing.Color.Transparent);
                }
                else if (leaderKind == 1)
                {
                    int tradeLinkListId = game.HandyFunctionsObj.GetStringListByID(game.EventRelatedObj.CheckStringlistID("SE_Trade", 550, 0, 0));
                    int tradeListId = game.HandyFunctionsObj.GetStringListByID(game.EventRelatedObj.CheckStringlistID("SE_Trade", 252, 0, 0));
                    // GetData2 is called with "leader" and charId to get a trade id, whose row in
                    // the trade list gives the colour in columns 7 to 9 on a 0..255 scale. Those
                    // colours apply only when the row exists and Designer is at least 151;
                    // otherwise random2 supplies them.
                    int tradeId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[tradeLinkListId].GetData2(1, "leader", 2, charId, 0)));
                    int tradeRow = game.Data.StringListObj[tradeListId].FindRow(0, tradeId);
                    if (tradeRow > -1 & Conversions.ToInteger(game.Data.Designer) >= 151)
                    {
                        red = (float)(Conversion.Val(game.Data.StringListObj[tradeListId].Data[tradeRow, 7]) / byte.MaxValue);
                        green = (float)(Conversion.Val(game.Data.StringListObj[tradeListId].Data[tradeRow, 8]) / byte.MaxValue);
                        blue = (float)(Conversion.Val(game.Data.StringListObj[tradeListId].Data[tradeRow, 9]) / byte.MaxValue);
                    }
                    else
                    {
                        // Random channels lie between 0.5 and 0.984 before the added constant. Red
                        // and blue therefore range from 0.75 to about 1.23, and green from 0.85 to
                        // about 1.33. The draw below passes each channel with 1 subtracted and
                        // uses an alpha of 0.50 to 0.99, which takes a fourth random2 draw.
                        red = (float)(random2.Next(64, 127) / 128.0) + 0.25f;
                        green = (float)(random2.Next(64, 127) / 128.0) + 0.35f;
                        blue = (float)(random2.Next(64, 127) / 128.0) + 0.25f;
                    }
                    image = BitmapStore.GetBitmap(DrawMod.TGame.SE1_PORTRAITBACKGROUND, 0);
                    DrawMod.Draw(ref backgroundGraphics, ref image, 0, 0, red - 1f, green - 1f, blue - 1f, (float)(random2.Next(50, 100) / 100.0));
                }
                else if (relChange == -999)
                {
                    // The black block goes straight onto canvas rather than the background. It
                    // survives the later composite because canvas is drawn onto the background and
                    // then copied back. relChange is cleared, so no delta is shown later.
                    DrawMod.DrawBlock(ref canvasGraphics, 0, 0, 100, 140, 0, 0, 0, byte.MaxValue);
                    relChange = 0;
                }
                else if (regimeById != game.Data.Turn)
                {
                    // With a known regime, the background is tinted by the regime colour. The
                    // regime symbol is then stretched to 140x140, shifted 20 pixels left and drawn
                    // at 12 % opacity. Without a regime the plain image is used.
                    if (regimeById > -1)
                    {
                        red = (float)((double)game.Data.RegimeObj[regimeById].Red / byte.MaxValue);
                        green = (float)((double)game.Data.RegimeObj[regimeById].Green / byte.MaxValue);
                        blue = (float)((double)game.Data.RegimeObj[regimeById].Blue / byte.MaxValue);
                        image = BitmapStore.GetBitmap(DrawMod.TGame.SE1_PORTRAITBACKGROUND, 0);
                        DrawMod.Draw(ref backgroundGraphics, ref image, 0, 0, red - 1f, green - 1f, blue - 1f, 1f);
                        image = BitmapStore.GetBitmap(game.Data.RegimeObj[regimeById].SymbolSpriteNr, 0);
                        int symbolWidth = BitmapStore.GetWidth(game.Data.RegimeObj[regimeById].SymbolSpriteNr, 0);
                        int symbolHeight = BitmapStore.Getheight(game.Data.RegimeObj[regimeById].SymbolSpriteNr, 0);
                        DrawMod.DrawScaledColorized(ref backgroundGraphics, ref image, -20, 0, 140, 140, symbolWidth, symbolHeight, 1f, 1f, 1f, 0.12f);
                    }
                    else
                    {
                        image = BitmapStore.GetBitmap(DrawMod.TGame.SE1_PORTRAITBACKGROUND, 0);
                        DrawMod.DrawSimple(ref backgroundGraphics, ref image, 0, 0);
                    }
                }
                else if (groupId > 0)
                {
                    // Group colours are halved and raised by 0.5, then lowered by 0.75 in the draw
                    // call. A channel of 255 ends at about 0.248 and a channel of 0 at -0.25. The
                    // character named in the group's column 6 gets the faction-leader background
                    // instead.
                    red = (float)(Conversion.Val(game.Data.StringListObj[groupListId].GetData(0, groupId, 7)) / 512.0) + 0.5f;
                    green = (float)(Conversion.Val(game.Data.StringListObj[groupListId].GetData(0, groupId, 8)) / 512.0) + 0.5f;
                    blue = (float)(Conversion.Val(game.Data.StringListObj[groupListId].GetData(0, groupId, 9)) / 512.0) + 0.5f;
                    int groupLeader = (int)Math.Round(Conversion.Val(game.Data.StringListObj[groupListId].GetData(0, groupId, 6)));
                    if (groupLeader == charId)
                    {
                        image = BitmapStore.GetBitmap(DrawMod.TGame.SE1_PORTRAITBACKGROUNDFACTIONLEADER, 0);
                        DrawMod.Draw(ref backgroundGraphics, ref image, 0, 0, -0.75f + red, -0.75f + green, -0.75f + blue, 1f);
                    }
                    else
                    {
                        image = BitmapStore.GetBitmap(DrawMod.TGame.SE1_PORTRAITBACKGROUND, 0);
                        DrawMod.Draw(ref backgroundGraphics, ref image, 0, 0, -0.75f + red, -0.75f + green, -0.75f + blue, 1f);
                    }
                }
                else
                {
                    image = BitmapStore.GetBitmap(DrawMod.TGame.SE1_PORTRAITBACKGROUND, 0);
                    DrawMod.DrawSimple(ref backgroundGraphics, ref image, 0, 0);
                }
            }
            bool partDrawn = false;
            if (!fromFile)
            {
                // The five layers are drawn in order 1 to 5, each over the previous one. Each
                // reads its part id and row from a pair of columns: layer 1 uses 61 and 62, layer
                // 2 uses 59 and 60, and so on down to layer 5 with 53 and 54.
                int layer = 1;
                do
                {
                    if (layer == 1)
                        dataColumn = 61;
                    if (layer == 2)
                        dataColumn = 59;
                    if (layer == 3)
                        dataColumn = 57;
                    if (layer == 4)
                        dataColumn = 55;
                    if (layer == 5)
                        dataColumn = 53;
                    if (isPeoplePortraitGroup < 1)
                    {
                        partId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, dataColumn)));
                        partRow = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, dataColumn + 1)));
                    }
                    else
                    {
                        // Generic portraits build a candidate list from every part-list row whose
                        // group (column 1) and layer (column 2) match. A row's picture holds
                        // several variants stacked with a one-pixel gap. A picture 303 high with
                        // row height 100 thus yields floor(303 / 101) = 3 candidates, keyed id *
                        // 10 + variant.
                        SimpleList simpleList = new SimpleList();
                        int lastRow = game.Data.StringListObj[partListId].Length;
                        for (int index = 0; index <= lastRow; ++index)
                        {
                            int rowGroup = (int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].Data[index, 1]));
                            int rowLayer = (int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].Data[index, 2]));
                            if (rowGroup == isPeoplePortraitGroup && rowLayer == layer)
                            {
                                int picIndex = (int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].Data[index, 3]));
                                int rowHeight = (int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].Data[index, 5]));
                                int picHeight = BitmapStore.Getheight(game.Data.EventPicNr[picIndex], 0);
                                int variantCount = (int)Math.Round(Math.Floor((double)picHeight / (rowHeight + 1)));
                                for (int variant = 1; variant <= variantCount; ++variant)
                                    simpleList.Add((int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].Data[index, 0])) * 10 + variant, 10, (int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].Data[index, 0])), variant, 0, 0, 0, true, false);
                            }
                        }
                        int slot;
                        // Layer 4 is seeded from isRegId and the other layers from isPeopleId,
                        // each plus GameID times the layer plus seedOffset. The same person in the
                        // same game therefore gets the same pick. Portraits with equal isRegId,
                        // group and seedOffset share their layer 4.
                        if (layer == 4)
                        {
                            int seed = isRegId + game.Data.GameID * layer + seedOffset;
                            slot = simpleList.GetRandomSlotbasedOnWeightWithSeed(seed);
                        }
                        else
                        {
                            int seed = isPeopleId + game.Data.GameID * layer + seedOffset;
                            slot = simpleList.GetRandomSlotbasedOnWeightWithSeed(seed);
                        }
                        if (slot > -1)
                        {
                            // The chosen slot's Data1 is read as the part id and Data2 as its
                            // 1-based variant, which becomes a 0-based picture row here.
                            partId = simpleList.Data1[slot];
                            partRow = simpleList.Data2[slot] - 1;
                        }
                    }
                    if (partId > 0)
                    {
                        // The part's picture index (column 3), top offset on the canvas (column 4)
                        // and row height (column 5) come from the part list. Each part starts
                        // fully young, and the checks below switch it to the aged image or set
                        // blend weights.
                        partPic = (int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].GetData(0, partId, 3)));
                        partTop = (int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].GetData(0, partId, 4)));
                        partHeight = (int)Math.Round(Conversion.Val(game.Data.StringListObj[partListId].GetData(0, partId, 5)));
                        youngAlpha = 1f;
                        agedAlpha = 0.0f;
                        // Layers 2 and 3 switch wholly to the aged image at ages that depend on
                        // hair style. Style 1 ages layer 2 after 25 and layer 3 after 33; style 2
                        // does the reverse.
                        if (age > 25 & layer == 2 & hairStyle == 1)
                        {
                            youngAlpha = 0.0f;
                            agedAlpha = 1f;
                        }
                        if (age > 33 & layer == 3 & hairStyle == 1)
                        {
                            youngAlpha = 0.0f;
                            agedAlpha = 1f;
                        }
                        if (age > 25 & layer == 3 & hairStyle == 2)
                        {
                            youngAlpha = 0.0f;
                            agedAlpha = 1f;
                        }
                        if (age > 33 & layer == 2 & hairStyle == 2)
                        {
                            youngAlpha = 0.0f;
                            agedAlpha = 1f;
                        }
                        // Layer 4 fades its aged image in over the young one between ages 41 and
                        // 64; age 50 gives 0.4. From 65 on, only the aged image is drawn.
                        if (layer == 4 & age > 40 & age < 65)
                            agedAlpha = (float)((age - 40) / 25.0);
                        else if (layer == 4 & age >= 65)
                        {
                            agedAlpha = 1f;
                            youngAlpha = 0.0f;
                        }
                    }
                    // Because | binds tighter than &&, this test holds only when layer is 5,
                    // whatever partId is. The composite therefore runs once, after layers 1 to 4
                    // and before layer 5's part.
                    if (partId > 0 | layer == 5 && layer == 5)
                    {
                        float saturation = 1f;
                        // Saturation falls from 1.35 at age 15 to about 1.01 at 39; age 30 gives
                        // 1.14. It is 1 below 15 and from 40 to 49. From 50 it drops by 0.005 a
                        // year, and once under 0.9 (age 71 and up) it is set to 0.8. The value is
                        // passed when canvas is drawn onto the background.
                        if (age >= 15 & age < 40)
                        {
                            saturation = (float)(1.35 - 0.35 * ((age - 15) / 25.0));
                        }
                        else if (age >= 50)
                        {
                            saturation = (float)(1.0 - (age - 50) / 200.0);
                            if (saturation < 0.9)
                                saturation = 0.8f;
                        }
                        // The layers drawn so far are placed over the background bitmap, and the
                        // result is copied back onto canvas. The background therefore ends up
                        // behind all earlier layers, while later layers go on top.
                        if (saturation != 1f)
                            DrawMod.DrawSaturized(ref backgroundGraphics, ref canvas, 0, 0, saturation);
                        else
                            DrawMod.DrawSimple(ref backgroundGraphics, ref canvas, 0, 0);
                        DrawMod.DrawSimple(ref canvasGraphics, ref background, 0, 0);
                    }
                    if (partId > 0)
                    {
                        // & binds tighter than |. The hair-loss rule therefore covers characters
                        // with hair flag 1 and hair style 1, and generic portraits that disallow
                        // hair. Under it, layer 5 disappears once age passes hairLossAge.
                        // Otherwise layer 5 fades to its aged image from 51 to 64 (age 56 gives
                        // 0.4) and is fully aged from 65.
                        if (hairFlag == 1 & hairStyle == 1 | isPeoplePortraitGroup > 0 & isAllowHair < 1)
                        {
                            if (layer == 5 & age > hairLossAge)
                            {
                                agedAlpha = 0.0f;
                                youngAlpha = 0.0f;
                            }
                        }
                        else if (layer == 5 & age > 50 & age < 65)
                            agedAlpha = (float)((age - 50) / 15.0);
                        else if (layer == 5 & age >= 65)
                        {
                            agedAlpha = 1f;
                            youngAlpha = 0.0f;
                        }
                        // One random2 roll is taken for each layer that has a part, so the roll
                        // seen on layer 1 differs from the one on layer 5. For leaderKind 1, a
                        // roll below 50 forces the aged image on layer 5 here and on layer 1 just
                        // below.
                        int styleRoll = random2.Next(0, 100);
                        if (leaderKind == 1 & layer == 5 & styleRoll < 50)
                        {
                            agedAlpha = 1f;
                            youngAlpha = 0.0f;
                        }
                        // Layer 1 blends its aged image over the young one in proportion to age:
                        // age 30 gives 0.5, and from 60 on only the aged image shows.
                        if (layer == 1 & age < 60)
                            agedAlpha = (float)(age / 60.0);
                        else if (layer == 1 & age >= 60)
                        {
                            agedAlpha = 1f;
                            youngAlpha = 0.0f;
                        }
                        System.Drawing.Rectangle srcRect;
                        System.Drawing.Rectangle dstRect;
                        // Each part picture holds the young image at x 0 and the aged image at x
                        // 101, both 100 wide. Variant rows are stacked at a stride of height plus
                        // one, so a 60-high part in row 2 is read from y 122 and drawn at partTop.
                        if (leaderKind == 1 & layer == 1 & styleRoll < 50)
                        {
                            agedAlpha = 1f;
                            youngAlpha = 0.0f;
                            image = BitmapStore.GetBitmap(game.Data.EventPicNr[partPic], 0);
                            srcRect = new System.Drawing.Rectangle(101, (partHeight + 1) * partRow, 100, partHeight);
                            dstRect = new System.Drawing.Rectangle(0, partTop, 100, partHeight);
                            DrawMod.DrawSimplePart2(ref canvasGraphics, ref image, srcRect, dstRect);
                        }
                        else
                        {
                            // The young image is drawn first and the aged one over it. Each is
                            // drawn plainly at weight 1, with its weight as alpha between 0 and 1,
                            // and skipped at weight 0.
                            if (youngAlpha == 1f)
                            {
                                image = BitmapStore.GetBitmap(game.Data.EventPicNr[partPic], 0);
                                srcRect = new System.Drawing.Rectangle(0, (partHeight + 1) * partRow, 100, partHeight);
                                dstRect = new System.Drawing.Rectangle(0, partTop, 100, partHeight);
                                DrawMod.DrawSimplePart2(ref canvasGraphics, ref image, srcRect, dstRect);
                            }
                            else if (youngAlpha > 0.0f)
                            {
                                image = BitmapStore.GetBitmap(game.Data.EventPicNr[partPic], 0);
                                srcRect = new System.Drawing.Rectangle(0, (partHeight + 1) * partRow, 100, partHeight);
                                dstRect = new System.Drawing.Rectangle(0, partTop, 100, partHeight);
                                DrawMod.DrawSimplePart2Coloured(ref canvasGraphics, ref image, srcRect, dstRect, 0.0f, 0.0f, 0.0f, youngAlpha);
                            }
                            if (agedAlpha == 1f)
                            {
                                image = BitmapStore.GetBitmap(game.Data.EventPicNr[partPic], 0);
                                srcRect = new System.Drawing.Rectangle(101, (partHeight + 1) * partRow, 100, partHeight);
                                dstRect = new System.Drawing.Rectangle(0, partTop, 100, partHeight);
                                DrawMod.DrawSimplePart2(ref canvasGraphics, ref image, srcRect, dstRect);
                            }
                            else if (agedAlpha > 0.0f)
                            {
                                image = BitmapStore.GetBitmap(game.Data.EventPicNr[partPic], 0);
                                srcRect = new System.Drawing.Rectangle(101, (partHeight + 1) * partRow, 100, partHeight);
                                dstRect = new System.Drawing.Rectangle(0, partTop, 100, partHeight);
                                DrawMod.DrawSimplePart2Coloured(ref canvasGraphics, ref image, srcRect, dstRect, 0.0f, 0.0f, 0.0f, agedAlpha);
                            }
                        }
                        // For leaderKind 1 with the low roll, layer 5 gets an extra aged copy with
                        // colour values 0, 1, 1 at 5 to 29 % alpha. In 66 of 100 cases a young
                        // copy at 10 to 69 % alpha goes on top. This adds two or three more
                        // random2 draws.
                        if (leaderKind == 1 & layer == 5 & styleRoll < 50)
                        {
                            image = BitmapStore.GetBitmap(game.Data.EventPicNr[partPic], 0);
                            srcRect = new System.Drawing.Rectangle(101, (partHeight + 1) * partRow, 100, partHeight);
                            dstRect = new System.Drawing.Rectangle(0, partTop, 100, partHeight);
                            DrawMod.DrawSimplePart2ColouredNew(ref canvasGraphics, ref image, srcRect, dstRect, 0.0f, 1f, 1f, (float)(random2.Next(5, 30) / 100.0));
                            if (random2.Next(0, 100) < 66)
                            {
                                image = BitmapStore.GetBitmap(game.Data.EventPicNr[partPic], 0);
                                srcRect = new System.Drawing.Rectangle(0, (partHeight + 1) * partRow, 100, partHeight);
                                dstRect = new System.Drawing.Rectangle(0, partTop, 100, partHeight);
                                DrawMod.DrawSimplePart2Coloured(ref canvasGraphics, ref image, srcRect, dstRect, 0.0f, 0.0f, 0.0f, (float)(random2.Next(10, 70) / 100.0));
                            }
                        }
                        // partDrawn lets the uniform be drawn only when at least one layer had a
                        // part, unless the call is marked group 9999.
                        partDrawn = true;
                    }
                    ++layer;
                }
                while (layer <= 5);
            }
            // The test reads as !fromFile && (partDrawn | group 9999), since | binds tighter than
            // &&. A caller-given uniform picture is used when isUniformEventPic is 0 or more;
            // otherwise the uniform comes from the regime's uniform set.
            if (!fromFile && partDrawn | isPeoplePortraitGroup == 9999)
            {
                if (isUniformEventPic > -1)
                {
                    // The generic type picks the picture column: 1 for types 2 and 13, 2 for types
                    // 3 and 14, 3 for type 4, and 0 otherwise. A picture too narrow for that
                    // column falls back to column 0; a width of 200 cannot hold column 2, which
                    // needs 300.
                    int uniformColumn = 0;
                    if (isPeopleType == 2)
                        uniformColumn = 1;
                    if (isPeopleType == 3)
                        uniformColumn = 2;
                    if (isPeopleType == 4)
                        uniformColumn = 3;
                    if (isPeopleType == 13)
                        uniformColumn = 1;
                    if (isPeopleType == 14)
                        uniformColumn = 2;
                    // A picture at least 280 high carries a second 140-high row. After the top
                    // row, that second row is drawn from y 140 as a tint layer in the regime
                    // colour.
                    bool hasTintRow = false;
                    int picIndex = isUniformEventPic;
                    if (BitmapStore.Getheight(game.Data.EventPicNr[picIndex], 0) >= 280)
                        hasTintRow = true;
                    int picColumn = uniformColumn;
                    if (BitmapStore.GetWidth(game.Data.EventPicNr[picIndex], 0) < (picColumn + 1) * 100)
                        picColumn = 0;
                    image = BitmapStore.GetBitmap(game.Data.EventPicNr[picIndex], 0);
                    System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(picColumn * 100, 0, 100, 140);
                    System.Drawing.Rectangle dstRect = new System.Drawing.Rectangle(0, 0, 100, 140);
                    DrawMod.DrawSimplePart2(ref canvasGraphics, ref image, srcRect, dstRect);
                    if (hasTintRow & regimeById > -1)
                    {
                        red = (float)((double)game.Data.RegimeObj[regimeById].Red / byte.MaxValue);
                        green = (float)((double)game.Data.RegimeObj[regimeById].Green / byte.MaxValue);
                        blue = (float)((double)game.Data.RegimeObj[regimeById].Blue / byte.MaxValue);
                        bool useSecondColour = false;
                        // The regime's second colour is used when the type of sfNr has Theater 2.
                        // It is also used when any unit holding sfNr in its SF list has a
                        // historical record with TempVar1 equal to 1. The scan walks every unit
                        // and every SF slot of each.
                        if (sfNr > -1)
                        {
                            int type = game.Data.SFObj[sfNr].Type;
                            if (game.Data.SFTypeObj[type].Theater == 2)
                                useSecondColour = true;
                            int unitCounter = game.Data.UnitCounter;
                            for (int unitIndex = 0; unitIndex <= unitCounter; ++unitIndex)
                            {
                                int sfCount = game.Data.UnitObj[unitIndex].SFCount;
                                for (int sfIndex = 0; sfIndex <= sfCount; ++sfIndex)
                                {
                                    if (game.Data.UnitObj[unitIndex].SFList[sfIndex] == sfNr && game.Data.UnitObj[unitIndex].Historical > -1 && game.Data.HistoricalUnitObj[game.Data.UnitObj[unitIndex].Historical].TempVar1 == 1)
                                        useSecondColour = true;
                                }
                            }
                        }
                        if (useSecondColour)
                        {
                            red = (float)((double)game.Data.RegimeObj[regimeById].Red2 / byte.MaxValue);
                            green = (float)((double)game.Data.RegimeObj[regimeById].Green2 / byte.MaxValue);
                            blue = (float)((double)game.Data.RegimeObj[regimeById].Blue2 / byte.MaxValue);
                        }
                        // A uniform variant reads its own colour from columns 7 to 9 of the
                        // SE_Data list with key 200, the same key as groupListId. It combines that
                        // colour into the tint and clamps each channel to 0..1 before drawing.
                        if (uniformVariant > 0)
                        {
                            int variantListId = DrawMod.TGame.HandyFunctionsObj.GetStringListByID(game.EventRelatedObj.CheckStringlistID("SE_Data", 200, 0, 0));
                            float variantRed = (float)(Conversion.Val(DrawMod.TGame.Data.StringListObj[variantListId].GetData(0, uniformVariant, 7)) / byte.MaxValue);
                            float variantGreen = (float)(Conversion.Val(DrawMod.TGame.Data.StringListObj[variantListId].GetData(0, uniformVariant, 8)) / byte.MaxValue);
                            float variantBlue = (float)(Conversion.Val(DrawMod.TGame.Data.StringListObj[variantListId].GetData(0, uniformVariant, 9)) / byte.MaxValue);
                            red = (float)((double)red + Math.Floor(((double)variantRed - (double)red) * 0.4));
                            green = (float)((double)green + Math.Floor(((double)variantGreen - (double)green) * 0.4));
                            blue = (float)((double)blue + Math.Floor(((double)variantBlue - (double)blue) * 0.4));
                            red = (int)Math.Round(Math.Floor((double)(variantRed + 3f * red / 4f)));
                            green = (int)Math.Round(Math.Floor((double)(variantGreen + 3f * green / 4f)));
                            blue = (int)Math.Round(Math.Floor((double)(variantBlue + 3f * blue / 4f)));
                            red = Math.Max(0.0f, Math.Min(1f, red));
                            green = Math.Max(0.0f, Math.Min(1f, green));
                            blue = Math.Max(0.0f, Math.Min(1f, blue));
                        }
                        image = BitmapStore.GetBitmap(game.Data.EventPicNr[picIndex], 0);
                        srcRect = new System.Drawing.Rectangle(picColumn * 100, 140, 100, 140);
                        dstRect = new System.Drawing.Rectangle(0, 0, 100, 140);
                        DrawMod.DrawSimplePart2ColouredNew(ref canvasGraphics, ref image, srcRect, dstRect, red, green, blue, 1f);
                    }
                }
                else
                {
                    // The character's column 6 selects the uniform-list column: 9 for values 3 and
                    // 4, 8 for values 5, 6 and 10, and 7 otherwise. The uniform set row then gives
                    // the picture index, and a value of 0 or less draws no uniform.
                    int roleType = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 6)));
                    dataColumn = 7;
                    if (roleType == 3 | roleType == 4)
                        dataColumn = 9;
                    if (roleType == 5 | roleType == 6 | roleType == 10)
                        dataColumn = 8;
                    int picIndex = (int)Math.Round(Conversion.Val(game.Data.StringListObj[uniformListId].GetData(0, uniformSetId, dataColumn)));
                    if (picIndex > 0)
                    {
                        bool hasTintRow = false;
                        if (BitmapStore.Getheight(game.Data.EventPicNr[picIndex], 0) >= 280)
                            hasTintRow = true;
                        // Pictures wider than one 100-pixel column offer alternatives, and a new
                        // generator seeded with charId picks one. A 300-wide picture thus gives
                        // column 0, 1 or 2, the same one each time for a given character.
                        int columnCount = (int)Math.Round(Math.Floor(BitmapStore.GetWidth(game.Data.EventPicNr[picIndex], 0) / 100.0));
                        int picColumn = 0;
                        if (columnCount > 1)
                        {
                            picColumn = new Random(charId).Next(1, columnCount + 1);
                            --picColumn;
                        }
                        System.Drawing.Rectangle srcRect;
                        System.Drawing.Rectangle dstRect;
                        // leaderKind 1 uniforms are drawn recoloured. In 66 of 100 cases the
                        // colour is split evenly between values 0.8, 0.8, 1 and 1, 1, 1; otherwise
                        // it is 0, 1, 1. Other characters' uniforms are drawn unchanged.
                        if (leaderKind == 1)
                        {
                            if (random2.Next(0, 100) < 66)
                            {
                                if (random2.Next(0, 100) < 50)
                                {
                                    red = 0.8f;
                                    green = 0.8f;
                                    blue = 1f;
                                }
                                else
                                {
                                    red = 1f;
                                    green = 1f;
                                    blue = 1f;
                                }
                            }
                            else
                            {
                                red = 0.0f;
                                green = 1f;
                                blue = 1f;
                            }
                            image = BitmapStore.GetBitmap(game.Data.EventPicNr[picIndex], 0);
                            srcRect = new System.Drawing.Rectangle(picColumn * 100, 0, 100, 140);
                            dstRect = new System.Drawing.Rectangle(0, 0, 100, 140);
                            DrawMod.DrawSimplePart2ColouredNew(ref canvasGraphics, ref image, srcRect, dstRect, red, green, blue, 1f);
                        }
                        else
                        {
                            image = BitmapStore.GetBitmap(game.Data.EventPicNr[picIndex], 0);
                            srcRect = new System.Drawing.Rectangle(picColumn * 100, 0, 100, 140);
                            dstRect = new System.Drawing.Rectangle(0, 0, 100, 140);
                            DrawMod.DrawSimplePart2(ref canvasGraphics, ref image, srcRect, dstRect);
                        }
                        if (hasTintRow & regimeById > -1)
                        {
                            red = (float)((double)game.Data.RegimeObj[regimeById].Red / byte.MaxValue);
                            green = (float)((double)game.Data.RegimeObj[regimeById].Green / byte.MaxValue);
                            blue = (float)((double)game.Data.RegimeObj[regimeById].Blue / byte.MaxValue);
                            bool useSecondColour = false;
                            // Here the second regime colour depends on the character row: column 6
                            // must equal 3, and column 7 must hold a historical id whose unit has
                            // TempVar1 equal to 1.
                            if (charId > -1)
                            {
                                int charRole = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 6)));
                                int historicalId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[leaderListId].GetData(0, charId, 7)));
                                if (charRole == 3 & historicalId > 0)
                                {
                                    int historicalUnitById = game.HandyFunctionsObj.GetHistoricalUnitByID(historicalId);
                                    if (historicalUnitById > -1 && game.Data.HistoricalUnitObj[historicalUnitById].TempVar1 == 1)
                                        useSecondColour = true;
                                }
                            }
                            if (useSecondColour)
                            {
                                red = (float)((double)game.Data.RegimeObj[regimeById].Red2 / byte.MaxValue);
                                green = (float)((double)game.Data.RegimeObj[regimeById].Green2 / byte.MaxValue);
                                blue = (float)((double)game.Data.RegimeObj[regimeById].Blue2 / byte.MaxValue);
                            }
                            image = BitmapStore.GetBitmap(game.Data.EventPicNr[picIndex], 0);
                            srcRect = new System.Drawing.Rectangle(picColumn * 100, 140, 100, 140);
                            dstRect = new System.Drawing.Rectangle(0, 0, 100, 140);
                            DrawMod.DrawSimplePart2ColouredNew(ref canvasGraphics, ref image, srcRect, dstRect, red, green, blue, 1f);
                        }
                    }
                }
            }
            // Trade marks are added only at native size 100x140. For leaderKind 1, the trade row's
            // icon picture (column 5) and cell (column 6) give an 80x80 cell, drawn at 40x40 in
            // the lower left at half alpha. The same trade lookup and Designer check as for the
            // background decide whether it appears.
            if (leaderKind == 1 & w == 100 & h == 140)
            {
                int tradeLinkListId = game.HandyFunctionsObj.GetStringListByID(game.EventRelatedObj.CheckStringlistID("SE_Trade", 550, 0, 0));
                int tradeListId = game.HandyFunctionsObj.GetStringListByID(game.EventRelatedObj.CheckStringlistID("SE_Trade", 252, 0, 0));
                int tradeId = (int)Math.Round(Conversion.Val(game.Data.StringListObj[tradeLinkListId].GetData2(1, "leader", 2, charId, 0)));
                int tradeRow = game.Data.StringListObj[tradeListId].FindRow(0, tradeId);
                if (tradeRow > -1 & Conversions.ToInteger(game.Data.Designer) >= 151)
                {
                    int iconPic = (int)Math.Round(Conversion.Val(game.Data.StringListObj[tradeListId].Data[tradeRow, 5]));
                    if (iconPic > 0)
                    {
                        int iconSpriteNr = game.Data.EventPicNr[iconPic];
                        int iconColumn = (int)Math.Round(Conversion.Val(game.Data.StringListObj[tradeListId].Data[tradeRow, 6]));
                        image = BitmapStore.GetBitmap(iconSpriteNr, 0);
                        System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(iconColumn * 80, 0, 80, 80);
                        System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 100, 40, 40);
                        DrawMod.DrawSimplePart2ColouredNew(ref canvasGraphics, ref image, srcRect, destRect, 1f, 1f, 1f, 0.5f);
                    }
                }
            }
            // For leaderKind 0, a special code above 100000 holds a trade id as the excess, so
            // 100007 names trade 7. Its icon goes to the upper left at 30x30 and 60 % alpha, with
            // a fixed text label over it.
            if (specialCode > 100000 & leaderKind == 0)
            {
                int tradeId = specialCode - 100000;
                if (tradeId > 0)
                {
                    int tradeListId = game.HandyFunctionsObj.GetStringListByID(game.EventRelatedObj.CheckStringlistID("SE_Trade", 252, 0, 0));
                    int tradeRow = game.Data.StringListObj[tradeListId].FindRow(0, tradeId);
                    if (tradeRow > -1 & Conversions.ToInteger(game.Data.Designer) >= 151)
                    {
                        int iconPic = (int)Math.Round(Conversion.Val(game.Data.StringListObj[tradeListId].Data[tradeRow, 5]));
                        if (iconPic > 0)
                        {
                            int iconSpriteNr = game.Data.EventPicNr[iconPic];
                            int iconColumn = (int)Math.Round(Conversion.Val(game.Data.StringListObj[tradeListId].Data[tradeRow, 6]));
                            image = BitmapStore.GetBitmap(iconSpriteNr, 0);
                            System.Drawing.Rectangle srcRect = new System.Drawing.Rectangle(iconColumn * 80, 0, 80, 80);
                            System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 10, 30, 30);
                            DrawMod.DrawSimplePart2ColouredNew(ref canvasGraphics, ref image, srcRect, destRect, 1f, 1f, 1f, 0.6f);
                            DrawMod.DrawTextColouredBradatro(ref canvasGraphics, "MTH", game.BradatroFont5, 0, 0, System.Drawing.Color.FromArgb(170, byte.MaxValue, byte.MaxValue, byte.MaxValue), true);
                        }
                    }
                }
            }
            // Both graphics objects and the background are released here. canvas stays alive
            // because it is either returned or scaled below.
            canvasGraphics.Dispose();
            backgroundGraphics.Dispose();
            background.Dispose();
            // The relation bar is shown only for character portraits with charId above 0 and
            // relChange within -100..100. Generic portraits never show it.
            if (isPeoplePortraitGroup < 1)
            {
                if (relChange > 100 | relChange < -100)
                    showRelation = false;
                else if (charId < 1)
                    showRelation = false;
            }
            else
                showRelation = false;
            // At native size without a bar the canvas itself is returned, so this path also skips
            // the regime-symbol corner drawn further down.
            if (w == 100 & h == 140 & showRelation == false)
                return canvas;
            // Any other size, or a bar at native size, gets a new bitmap with the canvas scaled
            // into it. The bar and symbol go on this copy, so their pixel positions follow w and
            // h.
            System.Drawing.Bitmap scaled = new System.Drawing.Bitmap(w, h, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            scaled.SetResolution(DrawMod.DPIx, DrawMod.DPIy);
            System.Drawing.Graphics scaledGraphics = System.Drawing.Graphics.FromImage(scaled);
            DrawMod.DrawScaled(ref scaledGraphics, ref canvas, 0, 0, w, h, true);
            if (showRelation)
            {
                // For a character of another known regime, relChange becomes the shown value. A
                // value of 0 means looking up the relation between the regime at game.Data.Turn
                // and this one in the SE_Data list with key 275. relChange is then cleared, so
                // these characters never show a delta. Others keep the value from column 20 and
                // show relChange as a delta.
                if (regimeById != game.Data.Turn & regimeById != -1)
                {
                    relation = relChange;
                    if (relChange == 0)
                    {
                        int relationListId = game.HandyFunctionsObj.GetStringListByID(game.EventRelatedObj.CheckStringlistID("SE_Data", 275, 0, 0));
                        relation = (int)Math.Round(Conversion.Val(game.Data.StringListObj[relationListId].GetData3(0, game.Data.RegimeObj[game.Data.Turn].id, 1, game.Data.RegimeObj[regimeById].id, 2, "relation", 3)));
                    }
                    relChange = 0;
                }
                System.Drawing.Color relationColour;
                // Colour bands are 75 and up green, 50 to 74 yellow, 25 to 49 blue, and below 25
                // red; a relation of 60 draws yellow.
                if (relation >= 75)
                    relationColour = game.seColGreen;
                else if (relation >= 50)
                    relationColour = game.seColYellow;
                else if (relation >= 25)
                    relationColour = game.seColBlue;
                else
                    relationColour = game.seColRed;
                System.Drawing.Color darkRelationColour = DrawMod.LightenColor(relationColour, -150);
                System.Drawing.Color lightRelationColour = DrawMod.LightenColor(relationColour, 75);
                // Gain, loss and label colours sit halfway between white and their base colour,
                // with each channel computed as (255 + c) / 2; a channel of 100 becomes 178.
                System.Drawing.Color gainColour = System.Drawing.Color.FromArgb(byte.MaxValue, (int)Math.Round((byte.MaxValue + game.seColGreen.R) / 2.0), (int)Math.Round((byte.MaxValue + game.seColGreen.G) / 2.0), (int)Math.Round((byte.MaxValue + game.seColGreen.B) / 2.0));
                System.Drawing.Color lossColour = System.Drawing.Color.FromArgb(byte.MaxValue, (int)Math.Round((byte.MaxValue + game.seColRed.R) / 2.0), (int)Math.Round((byte.MaxValue + game.seColRed.G) / 2.0), (int)Math.Round((byte.MaxValue + game.seColRed.B) / 2.0));
                System.Drawing.Color relationTextColour = System.Drawing.Color.FromArgb(byte.MaxValue, (int)Math.Round((byte.MaxValue + lightRelationColour.R) / 2.0), (int)Math.Round((byte.MaxValue + lightRelationColour.G) / 2.0), (int)Math.Round((byte.MaxValue + lightRelationColour.B) / 2.0));
                // Portraits up to 110 high get a 6-pixel bar inset 3 pixels with a small font;
                // taller ones get an 8-pixel bar inset 4 with a larger font. The fill is
                // proportional: w 80 with relation 50 fills round(74 * 0.5) = 37 pixels. Each
                // label is drawn twice, with a dark copy one pixel right and down as a shadow.
                if (h <= 110)
                {
                    DrawMod.DrawBlock(ref scaledGraphics, 3, h - 12, w - 6, 6, 0, 0, 0, 128);
                    DrawMod.DrawBlockGradient(ref scaledGraphics, 3, h - 12, (int)Math.Round((w - 6) * (relation / 100.0)), 6, darkRelationColour, relationColour);
                    DrawMod.DrawTextColouredConsole(ref scaledGraphics, relation.ToString(), game.BradatroFont7, 7, h - 16, System.Drawing.Color.FromArgb(128, 0, 0, 0));
                    DrawMod.DrawTextColouredConsole(ref scaledGraphics, relation.ToString(), game.BradatroFont7, 6, h - 17, relationTextColour);
                }
                else
                {
                    DrawMod.DrawBlock(ref scaledGraphics, 4, h - 16, w - 8, 8, 0, 0, 0, 128);
                    DrawMod.DrawBlockGradient(ref scaledGraphics, 4, h - 16, (int)Math.Round((w - 8) * (relation / 100.0)), 8, darkRelationColour, relationColour);
                    DrawMod.DrawTextColouredConsole(ref scaledGraphics, relation.ToString(), game.BradatroFont16, 9, h - 20, System.Drawing.Color.FromArgb(128, 0, 0, 0));
                    DrawMod.DrawTextColouredConsole(ref scaledGraphics, relation.ToString(), game.BradatroFont16, 8, h - 21, relationTextColour);
                }
                // The delta is measured in the larger font and right-aligned with a 3-pixel margin
                // over a dark backing block. Positive values get a leading plus; negative ones
                // already carry their minus sign.
                if (relChange != 0)
                {
                    System.Drawing.SizeF textSize;
                    if (relChange > 0)
                    {
                        textSize = scaledGraphics.MeasureString("+" + relChange.ToString(), game.BradatroFont16);
                        DrawMod.DrawBlock(ref scaledGraphics, (int)Math.Round(w - (3f + textSize.Width) + 1f), h - 18, (int)Math.Round(textSize.Width + 2f), 14, 0, 0, 0, 128);
                        DrawMod.DrawTextColouredConsole(ref scaledGraphics, "+" + relChange.ToString(), game.BradatroFont16, (int)Math.Round(w - (3f + textSize.Width) + 1f), h - 17, System.Drawing.Color.FromArgb(128, 0, 0, 0));
                        DrawMod.DrawTextColouredConsole(ref scaledGraphics, "+" + relChange.ToString(), game.BradatroFont16, (int)Math.Round(w - (3f + textSize.Width)), h - 18, gainColour);
                    }
                    else if (relChange < 0)
                    {
                        textSize = scaledGraphics.MeasureString(relChange.ToString(), game.BradatroFont16);
                        DrawMod.DrawBlock(ref scaledGraphics, (int)Math.Round(w - (3f + textSize.Width) + 1f), h - 18, (int)Math.Round(textSize.Width + 2f), 14, 0, 0, 0, 128);
                        DrawMod.DrawTextColouredConsole(ref scaledGraphics, relChange.ToString(), game.BradatroFont16, (int)Math.Round(w - (3f + textSize.Width) + 1f), h - 17, System.Drawing.Color.FromArgb(128, 0, 0, 0));
                        DrawMod.DrawTextColouredConsole(ref scaledGraphics, relChange.ToString(), game.BradatroFont16, (int)Math.Round(w - (3f + textSize.Width)), h - 18, lossColour);
                    }
                }
            }
            // Foreign characters get their regime symbol at 40 % of the width in the lower right
            // corner at 60 % opacity.
            if (regimeById != game.Data.Turn & isPeopleType == -1 && regimeById > -1)
            {
                int symbolSize = (int)Math.Round(w * 0.4);
                image = BitmapStore.GetBitmap(game.Data.RegimeObj[regimeById].SymbolSpriteNr, 0);
                int symbolWidth = BitmapStore.GetWidth(game.Data.RegimeObj[regimeById].SymbolSpriteNr, 0);
                int symbolHeight = BitmapStore.Getheight(game.Data.RegimeObj[regimeById].SymbolSpriteNr, 0);
                DrawMod.DrawScaledColorized(ref scaledGraphics, ref image, w - symbolSize, h - symbolSize, symbolSize, symbolSize, symbolWidth, symbolHeight, 1f, 1f, 1f, 0.6f);
            }
            // On this path the canvas is disposed, and only the scaled copy goes back to the
            // caller.
            scaledGraphics.Dispose();
            canvas.Dispose();
            return scaled;
        }
    }
}
