/*
 * Response envelope for series results. It holds a list of SeriesResult records and a CoinDateList
 * map keyed by long id, plus quota, total, operation code, error text, timing and cached flag.
 */
using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class SeriesResults
    {
        public  List<SeriesResult> Data { get; set; }

        public  Dictionary<long, string>  CoinDateList { get; set; }

        public int AccessRemaining { get; set; }

        public bool PermitAccess { get; set; }

        public int Total { get; set; }

        public int OpCode { get; set; }

        public string ErrorText { get; set; }

        public DateTime RequestTime { get; set; }

        public DateTime ResponseTime { get; set; }

        public bool CachedResponse { get; set; }
    }
}
