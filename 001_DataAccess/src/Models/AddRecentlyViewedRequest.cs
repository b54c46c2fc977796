namespace DataAccess.Models
{
    /// <summary>
    /// Records that the customer viewed a catalog entry.
    /// </summary>
    public class AddRecentlyViewedRequest
    {
        public long CustomerId { get; set; }
        public long CatalogEntryId { get; set; }
    }
}
