namespace DataAccess.Models
{
    /// <summary>
    /// The catalog entry shown on the detail pages.
    /// </summary>
    public class EntryDetail
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string DisplayTitle { get; set; }
        public string ImageUrl { get; set; }
        public string Mintage { get; set; }
        public string Rarity { get; set; }
        public bool IsType { get; set; }
        public bool IsSet { get; set; }
    }
}
