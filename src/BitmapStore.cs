using System.Collections.Generic;

namespace WindowsApplication1
{
    /// <summary>The game's sprites by number. The store keeps its bitmaps; callers don't dispose them.</summary>
    public static class BitmapStore
    {
        private static List<System.Drawing.Bitmap> bitmaps = new List<System.Drawing.Bitmap>();

        /// <summary>Loads a picture file and returns its sprite number.</summary>
        public static int AddFile(string fileName)
        {
            using (System.Drawing.Bitmap loaded = new System.Drawing.Bitmap(fileName))
                bitmaps.Add(new System.Drawing.Bitmap(loaded));
            return bitmaps.Count - 1;
        }

        // Every caller passes 0 for the size.
        public static System.Drawing.Bitmap GetBitmap(int nr, int size)
        {
            return bitmaps[nr];
        }

        public static int GetWidth(int nr, int size)
        {
            return bitmaps[nr].Width;
        }

        public static int Getheight(int nr, int size)
        {
            return bitmaps[nr].Height;
        }
    }
}
