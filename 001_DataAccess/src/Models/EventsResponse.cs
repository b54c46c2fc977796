using System.Collections.Generic;

namespace DataAccess.Models
{
    /// <summary>
    /// A page of calendar events.
    /// </summary>
    public class EventsResponse : BaseResponse
    {
        public List<Event> Data { get; set; }
    }
}
