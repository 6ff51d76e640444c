namespace WindowsApplication1
{
    /// <summary>A stock of items, the item id as Id and the amount as Weight.</summary>
    public class ItemList
    {
        public SimpleList list = new SimpleList();
    }
}
