/*
 * Response envelope wrapping a list of SearchResult records with total, operation code, response
 * time and cached flag.
 */
using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class SearchResultResponse
    {
        public List<SearchResult> Data { get; set; }
        public int Total { get; set; }
        public int OpCode { get; set; }
        public DateTime ResponseTime { get; set; }
        public bool CachedResponse { get; set; }
    }
}
