/*
 * Holds a single Theater number for an SF type.
 */
namespace WindowsApplication1
{
    public class SFTypeClass
    {
        public int Theater;
    }
}
