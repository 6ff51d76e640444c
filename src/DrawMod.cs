using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace WindowsApplication1
{
    /// <summary>The game's shared state and drawing calls.</summary>
    public static class DrawMod
    {
        public static GameClass TGame;
        public static int DPIx = 96;
        public static int DPIy = 96;
        /// <summary>The game's one shared random generator; a caller may replace it.</summary>
        public static Random RandyNumber = new Random();

        /// <summary>The whole picture at its own pixel size.</summary>
        public static void DrawSimple(ref Graphics g, ref Bitmap bmp, int x, int y)
        {
            g.DrawImage(bmp, new Rectangle(x, y, bmp.Width, bmp.Height), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
        }

        /// <summary>The src rectangle of the picture into dst.</summary>
        public static void DrawSimplePart2(ref Graphics g, ref Bitmap bmp, Rectangle src, Rectangle dst)
        {
            g.DrawImage(bmp, dst, src, GraphicsUnit.Pixel);
        }

        /// <summary>The whole picture, r, g, b added to each channel (0 leaves it) and alpha multiplied by a.</summary>
        public static void Draw(ref Graphics g, ref Bitmap bmp, int x, int y, float r, float gr, float b, float a)
        {
            DrawWithMatrix(g, bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), new Rectangle(x, y, bmp.Width, bmp.Height), OffsetMatrix(r, gr, b, a));
        }

        /// <summary>The src rectangle into dst, r, g, b added to each channel (0 leaves it) and alpha multiplied by a.</summary>
        public static void DrawSimplePart2Coloured(ref Graphics g, ref Bitmap bmp, Rectangle src, Rectangle dst, float r, float gr, float b, float a)
        {
            DrawWithMatrix(g, bmp, src, dst, OffsetMatrix(r, gr, b, a));
        }

        /// <summary>The src rectangle into dst, each channel multiplied by r, g, b (1 leaves it) and alpha by a.</summary>
        public static void DrawSimplePart2ColouredNew(ref Graphics g, ref Bitmap bmp, Rectangle src, Rectangle dst, float r, float gr, float b, float a)
        {
            DrawWithMatrix(g, bmp, src, dst, new ColorMatrix(new float[][]
            {
                new float[] { r, 0f, 0f, 0f, 0f },
                new float[] { 0f, gr, 0f, 0f, 0f },
                new float[] { 0f, 0f, b, 0f, 0f },
                new float[] { 0f, 0f, 0f, a, 0f },
                new float[] { 0f, 0f, 0f, 0f, 1f }
            }));
        }

        /// <summary>The top-left srcW x srcH of the picture scaled into x, y, w, h, each channel multiplied by r, g, b and alpha by a.</summary>
        public static void DrawScaledColorized(ref Graphics g, ref Bitmap bmp, int x, int y, int w, int h, int srcW, int srcH, float r, float gr, float b, float a)
        {
            DrawSimplePart2ColouredNew(ref g, ref bmp, new Rectangle(0, 0, srcW, srcH), new Rectangle(x, y, w, h), r, gr, b, a);
        }

        /// <summary>The whole picture with its saturation scaled: 1 leaves it, 0 is grey.</summary>
        public static void DrawSaturized(ref Graphics g, ref Bitmap bmp, int x, int y, float saturation)
        {
            float lumR = 0.3086f * (1f - saturation);
            float lumG = 0.6094f * (1f - saturation);
            float lumB = 0.082f * (1f - saturation);
            DrawWithMatrix(g, bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), new Rectangle(x, y, bmp.Width, bmp.Height), new ColorMatrix(new float[][]
            {
                new float[] { lumR + saturation, lumR, lumR, 0f, 0f },
                new float[] { lumG, lumG + saturation, lumG, 0f, 0f },
                new float[] { lumB, lumB, lumB + saturation, 0f, 0f },
                new float[] { 0f, 0f, 0f, 1f, 0f },
                new float[] { 0f, 0f, 0f, 0f, 1f }
            }));
        }

        /// <summary>The whole picture scaled smoothly into x, y, w, h. Every caller passes true for smooth.</summary>
        public static void DrawScaled(ref Graphics g, ref Bitmap bmp, int x, int y, int w, int h, bool smooth)
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.DrawImage(bmp, new Rectangle(x, y, w, h), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
        }

        /// <summary>A filled rectangle, each value 0-255.</summary>
        public static void DrawBlock(ref Graphics g, int x, int y, int w, int h, int r, int gr, int b, int a)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(a, r, gr, b)))
                g.FillRectangle(brush, x, y, w, h);
        }

        /// <summary>A rectangle filled from c1 at the left to c2 at the right; nothing where w or h is below 1.</summary>
        public static void DrawBlockGradient(ref Graphics g, int x, int y, int w, int h, Color c1, Color c2)
        {
            if (w < 1 | h < 1)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(new Rectangle(x, y, w, h), c1, c2, LinearGradientMode.Horizontal))
                g.FillRectangle(brush, x, y, w, h);
        }

        public static void DrawTextColouredConsole(ref Graphics g, string text, Font font, int x, int y, Color colour)
        {
            using (SolidBrush brush = new SolidBrush(colour))
                g.DrawString(text, font, brush, x, y);
        }

        /// <summary>Every caller passes true for the flag.</summary>
        public static void DrawTextColouredBradatro(ref Graphics g, string text, Font font, int x, int y, Color colour, bool flag)
        {
            DrawTextColouredConsole(ref g, text, font, x, y, colour);
        }

        /// <summary>The colour with amount added to red, green and blue, each kept within 0-255.</summary>
        public static Color LightenColor(Color colour, int amount)
        {
            return Color.FromArgb(colour.A, Math.Max(0, Math.Min(255, colour.R + amount)), Math.Max(0, Math.Min(255, colour.G + amount)), Math.Max(0, Math.Min(255, colour.B + amount)));
        }

        private static ColorMatrix OffsetMatrix(float r, float gr, float b, float a)
        {
            return new ColorMatrix(new float[][]
            {
                new float[] { 1f, 0f, 0f, 0f, 0f },
                new float[] { 0f, 1f, 0f, 0f, 0f },
                new float[] { 0f, 0f, 1f, 0f, 0f },
                new float[] { 0f, 0f, 0f, a, 0f },
                new float[] { r, gr, b, 0f, 1f }
            });
        }

        /// <summary>
        /// Draws src into dst through a 5 x 5 colour matrix, as GDI+ does: a row of r, g, b, a and 1
        /// times the matrix. The colours are worked out here and kept within 0-255, since not every
        /// GDI+ keeps a matrix's results within range.
        /// </summary>
        private static void DrawWithMatrix(Graphics g, Bitmap bmp, Rectangle src, Rectangle dst, ColorMatrix matrix)
        {
            using (Bitmap part = new Bitmap(src.Width, src.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics partGraphics = Graphics.FromImage(part))
                    partGraphics.DrawImage(bmp, new Rectangle(0, 0, src.Width, src.Height), src, GraphicsUnit.Pixel);
                BitmapData data = part.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                int[] pixels = new int[src.Width * src.Height];
                Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
                float[] colour = new float[5];
                for (int index = 0; index < pixels.Length; index++)
                {
                    Color pixel = Color.FromArgb(pixels[index]);
                    colour[0] = pixel.R / 255f;
                    colour[1] = pixel.G / 255f;
                    colour[2] = pixel.B / 255f;
                    colour[3] = pixel.A / 255f;
                    colour[4] = 1f;
                    pixels[index] = Color.FromArgb(MatrixChannel(colour, matrix, 3), MatrixChannel(colour, matrix, 0), MatrixChannel(colour, matrix, 1), MatrixChannel(colour, matrix, 2)).ToArgb();
                }
                Marshal.Copy(pixels, 0, data.Scan0, pixels.Length);
                part.UnlockBits(data);
                g.DrawImage(part, dst, new Rectangle(0, 0, src.Width, src.Height), GraphicsUnit.Pixel);
            }
        }

        private static int MatrixChannel(float[] colour, ColorMatrix matrix, int channel)
        {
            float value = 0f;
            for (int row = 0; row <= 4; row++)
                value += colour[row] * matrix[row, channel];
            return Math.Max(0, Math.Min(255, (int)Math.Round(value * 255f)));
        }
    }
}
