/*
 * Declares event retrieval: a paged listing and a keyword search, both windowed by skip and take.
 */
using DataAccess.Models;
using System.Threading.Tasks;

namespace DataAccess.BusinessLogic
{
    public interface IEventProcessor
    {
        Task<EventsResponse> GetEvents(int skip,int take);
        Task<EventsResponse> Search(string keywords, int skip, int take);
    }
}
