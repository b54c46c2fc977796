/*
 * Fetches event calendar pages through the injected IApiService. Both methods use the same request
 * name and return the deserialized EventsResponse without changes; Search only adds one escaped
 * filter parameter.
 */
using DataAccess.ApiAccess;
using DataAccess.Models;
using System.Threading.Tasks;

namespace DataAccess.BusinessLogic
{
    public class EventProcessor : IEventProcessor
    {
        private readonly IApiService apiService;
        public EventProcessor(IApiService service)
        {
            apiService = service;
        }
        public async Task<EventsResponse> GetEvents(int skip, int take)
        {
            var response = await apiService.Get<EventsResponse>
                (string.Format("EventCalendarRequest?skip={0}&take={1}", skip, take), true);
            return response;
        }

        /// <summary>
        /// Keywords go in as EventType.
        /// </summary>
        public async Task<EventsResponse> Search(string keywords, int skip, int take)
        {
            // Escaping keeps characters such as & or spaces inside the EventType value, and a null
            // keywords throws from EscapeDataString.
            var searchResult = await apiService.Get<EventsResponse>
                (string.Format("EventCalendarRequest?skip={0}&take={1}&EventType={2}", skip, take, System.Uri.EscapeDataString(keywords)), true);
            return searchResult;
        }
    }
}
