/*
 * Declares catalog browsing from catalog to groups, series and results, keyword search, coin and
 * note image search from raw bytes, and add, get and delete methods for favorites, recently viewed
 * items and pricing-tool favorites.
 */
using System.Threading.Tasks;
using DataAccess.Models;

namespace DataAccess.BusinessLogic
{
    public interface IValuesProcessor
    {
        Task<SnapPricesResponse> GetSnapPrices();
        Task<ArrayResponse<CatalogItem>> GetCatalog();
        Task<ArrayResponse<GroupItem>> GetGroups(long catNum);
        Task<RootResp> GetSeries(int groupId);
        Task<SeriesResults> GetSeriesResults(int seriesId);
        /// <summary>
        /// Returns the same SeriesResults type as GetSeriesResults, but is keyed by a long entry id
        /// rather than an int series id.
        /// </summary>
        Task<SeriesResults> GetEntryItem(long entryId);
        Task<TypeSenseSearchResponse<TypesenseCollectible>> Search(string keywords);
        Task<ImageSearchResultsResponse> CoinCamera(byte[] imageData);
        Task<ImageSearchResultsResponse> NoteCamera(byte[] imageData);
        Task AddToFavorites(AddFavoritesRequest request);
        Task<FavoritesRequestResponse> GetFavorites();
        Task DeleteFavorites(DeleteFavoritesRequest request);
        Task<BankNoteBookCountryList> GetCountryList();
        /// <summary>
        /// With no arguments, skip is 0 and take is 5; GetCustomerPricingToolFavorites uses the
        /// same defaults.
        /// </summary>
        Task<RecentlyViewedRequestResponse> GetCustomerRecentlyViewed(int skip = 0, int take = 5);
        Task AddCustomerRecentlyViewed(AddRecentlyViewedRequest request);
        Task DeleteCustomerRecentlyViewed(DeleteRecentlyViewedRequest request);
        Task<CustomerPricingToolFavoritesResponse> GetCustomerPricingToolFavorites(int skip = 0, int take = 5);
        Task AddCustomerPricingToolFavorites(AddCustomerPricingToolFavoritesRequest request);
        Task DeleteCustomerPricingToolFavorites(DeleteCustomerPricingToolFavoritesRequest request);
    }
}
