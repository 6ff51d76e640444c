namespace WindowsApplication1
{
    /// <summary>The game's data: tables, regimes, units, the map and its locations.</summary>
    public class DataClass
    {
        public StringListClass[] StringListObj = new StringListClass[0];
        public int Round;
        /// <summary>The regime slot of the player.</summary>
        public int Turn;
        public int GameID;
        public string Designer = "0";
        public RegimeClass[] RegimeObj = new RegimeClass[0];
        public SFClass[] SFObj = new SFClass[0];
        public SFTypeClass[] SFTypeObj = new SFTypeClass[0];
        /// <summary>The last index of UnitObj, -1 when there are no units.</summary>
        public int UnitCounter = -1;
        public UnitClass[] UnitObj = new UnitClass[0];
        public HistoricalUnitClass[] HistoricalUnitObj = new HistoricalUnitClass[0];
        /// <summary>The sprite number in BitmapStore of each event picture.</summary>
        public int[] EventPicNr = new int[0];
        public MapClass[] MapObj = new MapClass[0];
        public LocationClass[] LocObj = new LocationClass[0];
        public LibVarClass[] LibVarObj = new LibVarClass[0];

        /// <summary>The number of the lib var of that name in that library, -1 when there is none.</summary>
        public int FindLibVar(ref string name, string lib)
        {
            for (int index = 0; index <= LibVarObj.GetUpperBound(0); index++)
            {
                if (LibVarObj[index].Name == name & LibVarObj[index].Library == lib)
                    return index;
            }
            return -1;
        }
    }
}
