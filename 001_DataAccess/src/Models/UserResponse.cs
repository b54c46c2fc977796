/*
 * Response envelope around a list of Datum user records. It carries a long total and operation
 * code, an offset response time, and free-tier and access-popup flags.
 */
using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class UserResponse
    {
        public List<Datum> Data { get; set; }
        public long Total { get; set; }
        public long OpCode { get; set; }
        public DateTimeOffset ResponseTime { get; set; }
        public bool CachedResponse { get; set; }
        public bool FreeTier { get; set; }
        public bool ShowAccessPopup { get; set; }
    }
}
