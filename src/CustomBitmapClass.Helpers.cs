/*
 * Stores the game that CustomBitmapClass works against, given once at construction.
 */
namespace WindowsApplication1
{
    public partial class CustomBitmapClass
    {
        public GameClass game;

        public CustomBitmapClass(GameClass tgame)
        {
            game = tgame;
        }
    }
}
