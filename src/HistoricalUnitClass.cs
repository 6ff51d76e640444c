namespace WindowsApplication1
{
    public class HistoricalUnitClass
    {
        public int ID;
        public int TempVar1;
        /// <summary>The value of each var type, the type as Id and the value as Weight.</summary>
        public SimpleList HisVarList = new SimpleList();

        /// <summary>The value held for that var type, 0 when none.</summary>
        public int GiveHisVarValue(int type)
        {
            return HisVarList.FindWeight(type, -1, -1, -1, -1, -1);
        }
    }
}
