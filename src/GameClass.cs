using System;

namespace WindowsApplication1
{
    /// <summary>
    /// The game: its data and the classes that work on it. A new GameClass makes itself
    /// DrawMod.TGame and loads the portrait backgrounds from the library's graphics folder.
    /// </summary>
    public class GameClass
    {
        public DataClass Data;
        public HandyFunctionsClass HandyFunctionsObj;
        public EventRelatedClass EventRelatedObj;
        public CustomBitmapClass CustomBitmapObj;
        /// <summary>The running program's folder, ending in "/".</summary>
        public string AppPath;
        /// <summary>Whether portraits go to the newer renderer; off until a caller turns it on.</summary>
        public bool NewGfxPortrait;
        public int SE1_PORTRAITBACKGROUND;
        public int SE1_PORTRAITBACKGROUNDFACTIONLEADER;
        // The game's own font and colours are not part of this code: a plain sans-serif family
        // and plain colours stand in for them.
        public System.Drawing.Font BradatroFont5 = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 5f);
        public System.Drawing.Font BradatroFont7 = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 7f);
        public System.Drawing.Font BradatroFont16 = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 16f);
        public System.Drawing.Color seColGreen = System.Drawing.Color.Green;
        public System.Drawing.Color seColYellow = System.Drawing.Color.Yellow;
        public System.Drawing.Color seColBlue = System.Drawing.Color.Blue;
        public System.Drawing.Color seColRed = System.Drawing.Color.Red;

        public GameClass()
        {
            DrawMod.TGame = this;
            AppPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\') + "/";
            Data = new DataClass();
            HandyFunctionsObj = new HandyFunctionsClass(this);
            EventRelatedObj = new EventRelatedClass(this);
            CustomBitmapObj = new CustomBitmapClass(this);
            SE1_PORTRAITBACKGROUND = BitmapStore.AddFile(AppPath + "graphics/portraitbackground.png");
            SE1_PORTRAITBACKGROUNDFACTIONLEADER = BitmapStore.AddFile(AppPath + "graphics/portraitbackgroundfactionleader.png");
        }
    }
}
