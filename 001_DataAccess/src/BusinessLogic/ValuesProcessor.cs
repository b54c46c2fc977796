/*
 * Wraps the pricing endpoints of IApiService: browsing from catalog to groups, series and entries,
 * keyword and image search, spot prices, favorites, recently viewed logs and the banknote country
 * list. Most methods only choose an endpoint and a query string. GetSeriesResults also reshapes
 * the flat entry list into a tree. All paths except the country list resolve against the API base
 * URL, and ApiService adds the stored customer id to most of them.
 */
using System.Linq;
using System.Threading.Tasks;
using DataAccess.ApiAccess;
using DataAccess.Models;
using System.Collections.Generic;

namespace DataAccess.BusinessLogic
{
    public class ValuesProcessor : IValuesProcessor
    {
        private IApiService apiService;
        public ValuesProcessor(IApiService service)
        {
            this.apiService = service;
        }

        #region SNAP PRICES
        public async Task<SnapPricesResponse> GetSnapPrices()
        {
            return await apiService.Get<SnapPricesResponse>($"PricingToolSpotPriceRequest");
        }
        #endregion

        #region VALUES
        public async Task<ArrayResponse<CatalogItem>> GetCatalog()
        {
            return await apiService.Get<ArrayResponse<CatalogItem>>($"PricingToolCatalogRequest");
        }
        public async Task<ArrayResponse<GroupItem>> GetGroups(long catNum)
        {
            var response =  await apiService.Get<ArrayResponse<GroupItem>>($"PricingToolGroupsRequest?CatalogId={catNum}");

            return response;
        }
        public async Task<RootResp> GetSeries(int groupId)
        {
            return await apiService.Get<RootResp>($"PricingToolSeriesRequest?GroupId={groupId}");
        }
        public async Task<SeriesResults> GetSeriesResults(int seriesId)
        {
            // Entries arrive flat; each names its parent in UiParentId, with 0 meaning top level.
            var response = await apiService.Get<SeriesResults>($"PricingToolCatalogEntryRequest?SeriesId={seriesId}");

            // Sorting before linking makes the top-level order follow IsType descending, then
            // SortOrder. Children are re-sorted by SortOrder alone.
            response.Data = response.Data.OrderByDescending(d => d.IsType).ThenBy(d => d.SortOrder).ToList();
            foreach (var item in response.Data)
            {
                // Children are gathered from the full list before any removal, so deeper levels
                // link too. With A (Id 1, parent 0), B (Id 2, parent 1) and C (Id 3, parent 2), A
                // gets [B] and B gets [C]. After pruning, Data holds only A, and C is reached
                // through B.
                item.Children = response.Data.Where(r => r.UiParentId == item.Id).ToList();
                item.Children = item.Children.OrderBy(d => d.SortOrder).ToList();
            }
            // ToList takes a snapshot, so removing from response.Data does not change the sequence
            // being enumerated, which would throw InvalidOperationException.
            foreach(var cItem in response.Data.Where( r=>r.UiParentId != 0 ).ToList())
            {
                response.Data.Remove(cItem);
            }

            return response;
        }
        public async Task<SeriesResults> GetEntryItem(long entryId)
        {
            // Returns the entry as served, without the tree reshaping done by GetSeriesResults.
            return await apiService.Get<SeriesResults>($"PricingToolCatalogEntryRequest?EntryId={entryId}");
        }
        public async Task<TypeSenseSearchResponse<TypesenseCollectible>> Search(string keywords)
        {
            // EscapeDataString keeps keywords inside one parameter: "half dollar" becomes
            // "half%20dollar", and "&" becomes "%26", so it cannot start a new parameter.
            return await apiService.Get<TypeSenseSearchResponse<TypesenseCollectible>>("TypeSenseCollectibleRequest?Keywords=" + System.Uri.EscapeDataString(keywords));
        }
        #endregion

        #region COIN CAMERA
        public async Task<ImageSearchResultsResponse> CoinCamera(byte[] imageData)
        {
            // Sends the photo bytes as a multipart JPEG upload, with no customer id added.
            return await apiService.PostImage<ImageSearchResultsResponse, string>(imageData, "PricingToolCoinImageSearchRequest");
        }

        public async Task<ImageSearchResultsResponse> NoteCamera(byte[] imageData)
        {
            return await apiService.PostImage<ImageSearchResultsResponse, string>(imageData, "PricingToolNoteImageSearchRequest");
        }

        #endregion

        public Task AddToFavorites(AddFavoritesRequest request)
        {
            // One endpoint name serves add, list and delete; the HTTP verb (POST, GET, or DELETE
            // with a JSON body) selects the action.
            return apiService.Post<object, AddFavoritesRequest>(request, "PricingToolFavoritesRequest");
        }

        public Task<FavoritesRequestResponse> GetFavorites()
        {
            return apiService.Get<FavoritesRequestResponse>("PricingToolFavoritesRequest");
        }

        public Task DeleteFavorites(DeleteFavoritesRequest request)
        {
            return apiService.Delete<DeleteFavoritesRequest>(request, "PricingToolFavoritesRequest");
        }

        #region BANK NOTEBOOK

        public async Task<BankNoteBookCountryList> GetCountryList()
        {
            // Uses the basePath overload: the base URL comes from LORNEFEN_CONTENT_URL or its
            // fallback, no-cache is set, and a new Guid makes each call's URL distinct. Because
            // the path already has a query, a stored customer id is appended with "&".
            return await apiService.Get<BankNoteBookCountryList>($"banknotebook.json?b={System.Guid.NewGuid().ToString()}", System.Environment.GetEnvironmentVariable("LORNEFEN_CONTENT_URL") ?? "https://www.pricing-content.example/content/json/");
        }

        #endregion

        public Task<RecentlyViewedRequestResponse> GetCustomerRecentlyViewed(int skip = 0, int take = 5)
        {
            // With the defaults the path ends "?skip=0&take=5", then "&custId=42&customerId=42"
            // once customer 42 is stored.
            return apiService.Get<RecentlyViewedRequestResponse>($"CustomerRecentlyViewedPricingLogRequest?skip={skip}&take={take}");
        }
        public Task AddCustomerRecentlyViewed(AddRecentlyViewedRequest request)
        {
            return apiService.Post<object, AddRecentlyViewedRequest>(request, "CustomerRecentlyViewedPricingLogRequest");
        }
        public Task DeleteCustomerRecentlyViewed(DeleteRecentlyViewedRequest request)
        {
            return apiService.Delete<DeleteRecentlyViewedRequest>(request, "CustomerRecentlyViewedPricingLogRequest");
        }
        public Task<CustomerPricingToolFavoritesResponse> GetCustomerPricingToolFavorites(int skip = 0, int take = 5)
        {
            return apiService.Get<CustomerPricingToolFavoritesResponse>($"CustomerPricingToolFavoritesRequest?skip={skip}&take={take}");
        }
        public Task AddCustomerPricingToolFavorites(AddCustomerPricingToolFavoritesRequest request)
        {
            return apiService.Post<object, AddCustomerPricingToolFavoritesRequest>(request, "CustomerPricingToolFavoritesRequest");
        }
        public Task DeleteCustomerPricingToolFavorites(DeleteCustomerPricingToolFavoritesRequest request)
        {
            return apiService.Delete<DeleteCustomerPricingToolFavoritesRequest>(request, "CustomerPricingToolFavoritesRequest");
        }
    }
}
