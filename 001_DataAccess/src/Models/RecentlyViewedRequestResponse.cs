using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// The customer's recently viewed entries, newest first.
    /// </summary>
    public class RecentlyViewedRequestResponse : BaseResponse
    {
        public List<RecentlyViewed> Data { get; set; }
    }
}
