namespace WindowsApplication1
{
    /// <summary>An int for each hex of a map, read and written as Value[x, y].</summary>
    public class MapMatrix2
    {
        public int[,] Value;

        /// <summary>A matrix for a map whose last indexes are mapWidth and mapHeight.</summary>
        public MapMatrix2(int mapWidth, int mapHeight)
        {
            Value = new int[mapWidth + 1, mapHeight + 1];
        }
    }
}
