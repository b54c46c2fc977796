using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// One entry at one grade (CAC or not): its auction records, newest first, and their pictures.
    /// </summary>
    public class EntryPriceData : BaseResponse
    {
        public EntryDetail EntryData { get; set; }
        public List<PriceDate> Prices { get; set; }
        public List<PriceDataImage> Images { get; set; }
    }
}
