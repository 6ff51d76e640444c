namespace WindowsApplication1
{
    /// <summary>A formation; Type is its slot in DataClass.SFTypeObj.</summary>
    public class SFClass
    {
        public int Type;
    }
}
