/*
 * Maps each pricing lookup to one named request on the injected IApiService and returns the
 * deserialized result unchanged; none of the methods transform or check the data. Every call
 * passes true as Get's second argument.
 */
using DataAccess.ApiAccess;
using DataAccess.Models;
using System.Threading.Tasks;

namespace DataAccess.BusinessLogic
{
    public class DetailsProcessor : IDetailsProcessor
    {
        private IApiService apiService;
        public DetailsProcessor(IApiService service)
        {
            apiService = service;
        }

        public async Task<EntryDetailsRoot> GetEntryDatails(long entryId)
        {
            return await apiService.Get<EntryDetailsRoot>(string.Format("PricingToolCatalogEntryDetailRequest?entryId={0}", entryId), true);
        }

        public async Task<PriceDetailsResponse> GetPrices(long entryId)
        {
            return await apiService.Get<PriceDetailsResponse>(string.Format("PricingToolEntryPricingRequest?entryId={0}", entryId), true);
        }

        /// <summary>
        /// isCac is formatted with bool.ToString, so entryId 5, grade 65 and isCac true build
        /// PricingToolDetailRequest?entryId=5&amp;grade=65&amp;Cac=True. GetEntryPriceHistoryData
        /// builds its query the same way.
        /// </summary>
        public async Task<EntryPriceData> GetEntryPriceData(long entryId, int grade, bool isCac)
        {
            return await apiService.Get<EntryPriceData>(string.Format("PricingToolDetailRequest?entryId={0}&grade={1}&Cac={2}", entryId, grade, isCac), true);
        }

        public async Task<PriceHistoryResponse> GetEntryPriceHistoryData(long entryId, int grade, bool isCac)
        {
            return await apiService.Get<PriceHistoryResponse>(string.Format("PricingToolPricingHistoryRequest?entryId={0}&grade={1}&Cac={2}", entryId, grade, isCac), true);
        }

        /// <summary>
        /// The query key here is SeriesId, not entryId.
        /// </summary>
        public async Task<PriceForSeriesResponse> GetPriceForSeriesData(long seriesId)
        {
            return await apiService.Get<PriceForSeriesResponse>(string.Format("PricingToolSeriesPricingRequest?SeriesId={0}", seriesId), true);
        }
    }
}
