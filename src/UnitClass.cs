namespace WindowsApplication1
{
    public class UnitClass
    {
        /// <summary>The slot in DataClass.HistoricalUnitObj, -1 when none.</summary>
        public int Historical = -1;
        /// <summary>The last index of SFList, -1 when the unit carries no formation.</summary>
        public int SFCount = -1;
        /// <summary>The slots in DataClass.SFObj of the formations the unit carries.</summary>
        public int[] SFList = new int[0];
    }
}
