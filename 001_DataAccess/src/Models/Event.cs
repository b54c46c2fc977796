/*
 * Calendar event as listed in EventsResponse.Data; every display text, the dates and month
 * included, arrives as a ready-made string, and nothing here formats or computes one.
 */
namespace DataAccess.Models
{
    /// <summary>
    /// Calendar event. The app also builds sponsor rows from it (IsSponsor, SponsorWebUrl,
    /// SponsorText).
    /// </summary>
    public class Event
    {
        public string EventName { get; set; }
        public string EventImageUrl { get; set; }
        public string EventBody { get; set; }
        public string EventUrl { get; set; }
        public string EventDateDisplay { get; set; }
        public string EventDaysDisplay { get; set; }
        public string DisplayMonth { get; set; }
        public string DisplayAddress { get; set; }
        public string ContactPhone { get; set; }
        public string ContactEmail { get; set; }
        /// <summary>
        /// False by default, so an event is a plain row unless IsSponsor is set.
        /// </summary>
        public bool IsSponsor { get; set; }
        public string SponsorWebUrl { get; set; }
        public string SponsorText { get; set; }
    }
}
