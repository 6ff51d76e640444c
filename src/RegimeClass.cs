namespace WindowsApplication1
{
    public class RegimeClass
    {
        public int id;
        /// <summary>The regime's colour, each channel 0-255.</summary>
        public int Red;
        public int Green;
        public int Blue;
        /// <summary>The regime's second colour, each channel 0-255.</summary>
        public int Red2;
        public int Green2;
        public int Blue2;
        public int SymbolSpriteNr;
    }
}
