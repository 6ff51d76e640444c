namespace WindowsApplication1
{
    public class HexClass
    {
        /// <summary>The hex's lib var values, the lib var number as Id and the value as Weight.</summary>
        public SimpleList LibVarList = new SimpleList();

        /// <summary>The hex's value of that lib var, 0 until set.</summary>
        public int GetHexLibVarValue(int varNr)
        {
            return LibVarList.FindWeight(varNr, -1, -1, -1, -1, -1);
        }

        public void SetHexLibVarValue(int varNr, int value)
        {
            LibVarList.Add(varNr, value, 0, 0, 0, 0, 0, true, false);
        }
    }
}
