namespace WindowsApplication1
{
    public class LocationClass
    {
        public int X;
        public int Y;
        public ItemList items = new ItemList();
        /// <summary>The location's log, one row an entry: code, item, data, amount.</summary>
        public StringListClass Log = new StringListClass();

        /// <summary>Records an entry in the location's log, such as 302 food eaten and 303 food needed.</summary>
        public void AddLog(int code, int item, int data, int amount)
        {
            Log.AddRow(code.ToString(), item.ToString(), data.ToString(), amount.ToString());
        }
    }
}
