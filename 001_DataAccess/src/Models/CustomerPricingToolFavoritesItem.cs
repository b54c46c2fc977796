/*
 * One favourite row as the server returns it inside CustomerPricingToolFavoritesResponse.Data; its
 * fields are the same as those of RecentlyViewed.
 */
namespace DataAccess.Models
{
    /// <summary>
    /// One favourite entry of the customer.
    /// </summary>
    public class CustomerPricingToolFavoritesItem
    {
        /// <summary>
        /// Id names this favourite row itself, distinct from CatalogEntryId, the entry it points
        /// at.
        /// </summary>
        public long Id { get; set; }
        public long CustomerId { get; set; }
        public long CatalogEntryId { get; set; }
        public int XCatalogId { get; set; }
        public string DisplayTitle { get; set; }
        public string CatalogName { get; set; }
        public string ImageUrl { get; set; }
        public bool IsType { get; set; }
        public bool IsSet { get; set; }
    }
}
