/*
 * Response envelope carrying a list of Tutorial records. Each record holds a screen name, a
 * headline with body text and an image, plus sort order, active flag and last-modified details.
 */
using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class TutorialResponse
    {
        public List<Tutorial> Data { get; set; }
        public int Total { get; set; }
        public int OpCode { get; set; }
        public string ErrorText { get; set; }
        public DateTime ResponseTime { get; set; }
        public bool CachedResponse { get; set; }
    }
    public class Tutorial
    {
        public string ImageUrl { get; set; }
        public string ScreenName { get; set; }
        public string Headline { get; set; }
        public string BodyText { get; set; }
        /// <summary>
        /// Ordering key for tutorials. Nothing in these classes sorts the list, so callers must
        /// order by it themselves.
        /// </summary>
        public int SortOrder { get; set; }
        public long Id { get; set; }
        public bool Active { get; set; }
        public DateTime LastMod { get; set; }
        public string LastModBy { get; set; }
    }
}
