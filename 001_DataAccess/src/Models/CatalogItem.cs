namespace DataAccess.Models
{
    /// <summary>
    /// One catalog as the API sends it; the app maps it to its own Lornefen.Models.CatalogItem.
    /// </summary>
    public class CatalogItem
    {
        public long Id { get; set; }
        public string DisplayName { get; set; }
        public string ImageUrl { get; set; }
    }
}
