namespace Lornefen.Models
{
    /// <summary>
    /// Handed back on pop: while IsDoubleBack is true each page receiving it pops itself too,
    /// until MultiPopCount pages have gone.
    /// </summary>
    public class ReverseInitData
    {
        public bool IsDoubleBack { get; set; }
        public int MultiPopCount { get; set; }
    }
}
