using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// Price history of one entry at one grade, one list per price source, oldest first.
    /// </summary>
    public class PriceHistoryResponse : BaseResponse
    {
        public List<PriceDate> CpgPrices { get; set; }
        public List<PriceDate> GreyPrices { get; set; }
        public List<PriceDate> GreenPrices { get; set; }
    }
}
