// Stand-in: the game's newer portrait renderer is not part of this code. This stand-in returns
// the layered portrait that DrawLeaderPortrait draws with the same arguments.
namespace WindowsApplication1
{
    public partial class CustomBitmapClass
    {
        public System.Drawing.Bitmap DrawLeaderPortrait_NewGfx(int charId, int w, int h, bool showRelation, int relChange, int isPeoplePortraitGroup, int isPeopleId, int isPeopleType, int isRegId, int isAllowHair, int isUniformEventPic, int sfNr, bool transBG, bool flag)
        {
            return DrawLeaderPortrait(charId, w, h, showRelation, relChange, isPeoplePortraitGroup, isPeopleId, isPeopleType, isRegId, isAllowHair, isUniformEventPic, sfNr, transBG, true);
        }
    }
}
