using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// One entry's details and its pictures.
    /// </summary>
    public class EntryDetailsRoot : BaseResponse
    {
        public EntryDetail Data { get; set; }
        public List<PriceDataImage> Images { get; set; }
    }
}
