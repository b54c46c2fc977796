using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// The customer's favourite entries.
    /// </summary>
    public class CustomerPricingToolFavoritesResponse : BaseResponse
    {
        public List<CustomerPricingToolFavoritesItem> Data { get; set; }
    }
}
