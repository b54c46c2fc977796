using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// Prices of every entry of a series, with the customer's access: the Allowed* lists are
    /// comma-separated catalog ids.
    /// </summary>
    public class PriceForSeriesResponse : BaseResponse
    {
        public List<PriceForSeries> Data { get; set; }
        public bool AllowWholesale { get; set; }
        public bool AllowRetail { get; set; }
        public string AllowedCatalogsWholesale { get; set; }
        public string AllowedCatalogsRetail { get; set; }
    }
}
