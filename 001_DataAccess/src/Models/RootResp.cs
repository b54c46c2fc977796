/*
 * Response envelope around a list of SeriesItem records, with total, operation code, error text,
 * request and response times, a cached flag and access-quota fields.
 */
using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class RootResp
    {
        public List<SeriesItem> Data {get;set;}
        public int AccessRemaining {get;set;}
        public bool PermitAccess {get;set;}
        public int Total {get;set;}
        public int OpCode {get;set;}
        public string ErrorText {get;set;}
        public DateTime RequestTime {get;set;}
        public DateTime ResponseTime {get;set;}
        public bool CachedResponse {get;set;}
    }
}
