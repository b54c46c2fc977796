/*
 * Response envelope carrying a list of SponsorDto records. Each describes one sponsor item: image,
 * title, body text, destination link, device and location strings, a scheduling window, sort
 * order, counters and owning customer.
 */
using System;
using System.Collections.Generic;

namespace DataAccess.Models
{
    public class SponsorsResponseDto
    {
        public List<SponsorDto> Data { get; set; }
        public int Total { get; set; }
        public int OpCode { get; set; }
        public string ErrorText { get; set; }
        public DateTime ResponseTime { get; set; }
        public bool CachedResponse { get; set; }
    }
    public class SponsorDto
    {
        public string ImageUrl { get; set; }
        public string ScreenName { get; set; }
        public string Title { get; set; }
        public string BodyText { get; set; }
        public string DestinationUrl { get; set; }
        public string Device { get; set; }
        public string Locations { get; set; }
        /// <summary>
        /// The start is held three ways: as a DateTime, as a string and as separate day, month and
        /// year numbers. Nothing here keeps them in step, and the end date works the same way.
        /// </summary>
        public DateTime StartDate { get; set; }
        public string StartDateStr { get; set; }
        public int StartDay { get; set; }
        public int StartMonth { get; set; }
        public int StartYear { get; set; }
        public DateTime EndDate { get; set; }
        public string EndDateStr { get; set; }
        public int EndDay { get; set; }
        public int EndMonth { get; set; }
        public int EndYear { get; set; }
        public int SortOrder { get; set; }
        public int DisplayCount { get; set; }
        public int ClickCount { get; set; }
        /// <summary>
        /// Typed as object, so the customer id may arrive in any shape, including null.
        /// </summary>
        public object CustomerId { get; set; }
        public string CustomerName { get; set; }
        public int Id { get; set; }
        public bool Active { get; set; }
        public DateTime LastMod { get; set; }
        public string LastModBy { get; set; }
    }
}
