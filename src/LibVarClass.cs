namespace WindowsApplication1
{
    /// <summary>A variable that a library defines for every hex; its number is its slot in DataClass.LibVarObj.</summary>
    public class LibVarClass
    {
        public string Name = "";
        public string Library = "";
    }
}
