/*
 * Declares pricing lookups keyed by a long entry id, plus a price query for a whole series.
 */
using System.Threading.Tasks;
using DataAccess.Models;

namespace DataAccess.BusinessLogic
{
    public interface IDetailsProcessor
    {
        Task<EntryDetailsRoot> GetEntryDatails(long entryId);
        Task<PriceDetailsResponse> GetPrices(long entryId);

        /// <summary>
        /// Price data and price history are both selected by the same entry id, grade and isCac
        /// values.
        /// </summary>
        Task<EntryPriceData> GetEntryPriceData(long entryId, int grade, bool isCac);

        Task<PriceHistoryResponse> GetEntryPriceHistoryData(long entryId, int grade, bool isCac);

        Task<PriceForSeriesResponse> GetPriceForSeriesData(long seriesId);
    }
}
