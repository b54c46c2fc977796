using System;

namespace DataAccess.Models
{
    /// <summary>
    /// Fields every list reply carries; ResponseTime is null when the server sends none.
    /// </summary>
    public class BaseResponse
    {
        public int Total { get; set; }
        public int OpCode { get; set; }
        public DateTime? ResponseTime { get; set; }
        public bool CachedResponse { get; set; }
    }
}
