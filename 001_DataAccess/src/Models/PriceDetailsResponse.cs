using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// The grade rows of one entry's price table.
    /// </summary>
    public class PriceDetailsResponse : BaseResponse
    {
        public List<PriceDetail> Data { get; set; }
    }
}
