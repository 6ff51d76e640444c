/*
 * Holds a map as a grid of hexes whose width and height are last indices, with every hex created
 * up front.
 */
namespace WindowsApplication1
{
    public class MapClass
    {
        /// <summary>The last x index.</summary>
        public int MapWidth;
        /// <summary>The last y index.</summary>
        public int MapHeight;
        public HexClass[,] HexObj;

        public MapClass(int mapWidth, int mapHeight)
        {
            MapWidth = mapWidth;
            MapHeight = mapHeight;
            // Plus one because the bounds are inclusive: MapClass(2, 2) gives 3 x 3.
            HexObj = new HexClass[mapWidth + 1, mapHeight + 1];
            for (int x = 0; x <= mapWidth; x++)
            {
                for (int y = 0; y <= mapHeight; y++)
                    HexObj[x, y] = new HexClass();
            }
        }
    }
}
