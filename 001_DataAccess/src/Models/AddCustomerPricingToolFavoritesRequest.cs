namespace DataAccess.Models
{
    /// <summary>
    /// Adds a catalog entry to the customer's favourites.
    /// </summary>
    public class AddCustomerPricingToolFavoritesRequest
    {
        public long CustomerId { get; set; }
        public long CatalogEntryId { get; set; }
    }
}
