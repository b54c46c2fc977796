/*
 * Fetches dealer listings through the injected IApiService and reshapes search responses into
 * DealersDirectoryResponse. GetDealers, GetSponsoredDealers and Search all use the same search
 * request and differ only in extra query parameters. Each maps every hit's document through
 * ToDealer into an array and copies Total, CachedResponse and OpCode across. GetDealerDetails and
 * GetSponsors return the service's deserialized result unchanged, and GetSponsors is the only call
 * that passes false as Get's second argument.
 */
using DataAccess.ApiAccess;
using DataAccess.Models;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace DataAccess.BusinessLogic
{
    public class DealersProcessor : IDealersProcessor
    {
        private IApiService apiService;
        public DealersProcessor(IApiService service)
        {
            apiService = service;
        }

        /// <summary>
        /// skip and take go straight into the query, so skip 20 with take 10 requests
        /// TypeSenseDealerSearchRequest?skip=20&amp;take=10. A response without ResponseTime is
        /// stamped with the local time at mapping.
        /// </summary>
        public async Task<DealersDirectoryResponse> GetDealers(int skip, int take)
        {
            var searchResult = await apiService.Get<TypeSenseSearchResponse<DealerItem>>(string.Format("TypeSenseDealerSearchRequest?skip={0}&take={1}", skip, take), true);
            return new DealersDirectoryResponse()
            {
                Data = searchResult.hits.Select(r => r.document.ToDealer()).ToArray(),
                Total = searchResult.Total,
                CachedResponse = searchResult.CachedResponse,
                OpCode = searchResult.OpCode,
                ResponseTime = searchResult.ResponseTime ?? DateTime.Now
            };
        }

        /// <summary>
        /// No hit mapping happens here; the result comes straight from the deserialized response.
        /// </summary>
        public async Task<DealersDirectoryResponse> GetDealerDetails(long Id)
        {
            return await apiService.Get<DealersDirectoryResponse>(string.Format("DealerDirectoryTileFromCustomerRequest?id={0}", Id), true);
        }

        /// <summary>
        /// Uses the same mapping as GetDealers, with FeaturedOnly=true and MobileHomePage=true
        /// added to the query.
        /// </summary>
        public async Task<DealersDirectoryResponse> GetSponsoredDealers(int skip, int take)
        {
            var searchResult = await apiService.Get<TypeSenseSearchResponse<DealerItem>>(string.Format("TypeSenseDealerSearchRequest?skip={0}&take={1}&FeaturedOnly=true&MobileHomePage=true", skip, take), true);
            return new DealersDirectoryResponse()
            {
                Data = searchResult.hits.Select(r => r.document.ToDealer()).ToArray(),
                Total = searchResult.Total,
                CachedResponse = searchResult.CachedResponse,
                OpCode = searchResult.OpCode,
                ResponseTime = searchResult.ResponseTime ?? DateTime.Now
            };
        }

        public async Task<SponsorsResponseDto> GetSponsors()
        {
            return await apiService.Get<SponsorsResponseDto>("WebAdRequest", false);
        }

        public async Task<DealersDirectoryResponse> Search(string keywords, int skip, int take)
        {
            // keywords is escaped before insertion, so "A&B Coins" is sent as
            // CompanyName=A%26B%20Coins instead of splitting into a new parameter. A null keywords
            // makes EscapeDataString throw before any request is made.
            var searchResult = await apiService.Get<TypeSenseSearchResponse<DealerItem>>
                (string.Format("TypeSenseDealerSearchRequest?skip={0}&take={1}&CompanyName={2}", skip, take, Uri.EscapeDataString(keywords)), true);
            return new DealersDirectoryResponse()
            {
                Data = searchResult.hits.Select(r => r.document.ToDealer()).ToArray(),
                Total = searchResult.Total,
                CachedResponse = searchResult.CachedResponse,
                OpCode = searchResult.OpCode,
                ResponseTime = searchResult.ResponseTime ?? DateTime.Now
            };
        }
    }
}
