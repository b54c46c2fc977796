namespace DataAccess.Models
{
    /// <summary>
    /// Removes one favourite row (Id); Skip and Take page the list.
    /// </summary>
    public class DeleteCustomerPricingToolFavoritesRequest
    {
        public long Id { get; set; }
        public long CustomerId { get; set; }
        public long CatalogEntryId { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
