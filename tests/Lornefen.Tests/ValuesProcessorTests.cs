/*
 * Checks ValuesProcessor over ApiService for three jobs: building series 100 into a tree, keyword
 * search, and a customer's pricing-tool favourites. The favourites test registers two fresh
 * customers through TestApi and switches between them with TestApi.SignIn. This shows that each
 * list follows whoever is signed in, not the CustomerId in the request, and both lists start
 * empty.
 */
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Xunit;

namespace Lornefen.Tests
{
    /// <summary>Series entries, keyword search and favourites through ValuesProcessor against the API stand-in.</summary>
    public class ValuesProcessorTests
    {
        [Fact]
        public async Task GetSeriesResults_NestsChildrenUnderTheirTypeRowAndKeepsOnlyRoots()
        {
            TestApi.SignOut();
            var series = await new ValuesProcessor(new ApiService()).GetSeriesResults(100);

            // Only rows without a parent stay at the top level: 1000 and 1003. Entries 1001 and
            // 1002 appear nowhere but under 1000.
            Assert.Equal(new long[] { 1000, 1003 }, series.Data.Select(r => r.Id));
            Assert.True(series.Data[0].IsType);
            Assert.Equal(new long[] { 1001, 1002 }, series.Data[0].Children.Select(r => r.Id));
            // In this data the nesting is one level deep, so the children of the type row have no
            // children of their own.
            Assert.All(series.Data[0].Children, c => Assert.Empty(c.Children));
            Assert.Empty(series.Data[1].Children);
        }

        [Fact]
        public async Task Search_FindsEntriesByEveryKeywordAndMapsHitsToSearchResults()
        {
            TestApi.SignOut();
            // Two keywords in one query; the one hit must match both of them.
            var found = await new ValuesProcessor(new ApiService()).Search("morgan 1889");

            // found is the server's total hit count, and hits holds the matching documents
            // themselves.
            Assert.Equal(1, found.found);
            // ToSearchResult maps a hit's document onto the ids the app navigates by (entry,
            // catalog, series) and its display title.
            var hit = Assert.Single(found.hits).document.ToSearchResult();
            Assert.Equal(1101, hit.EntryId);
            Assert.Equal(1, hit.CatalogId);
            Assert.Equal(110, hit.SeriesId);
            Assert.Equal("1889-CC Morgan Dollar", hit.DisplayTitle);
        }

        [Fact]
        public async Task Favourites_AreListedNewestFirstAndDeletedForTheSignedInCustomerOnly()
        {
            var values = new ValuesProcessor(new ApiService());
            // A second customer exists only so that an empty list can be shown for someone who is
            // not the owner.
            var (other, _) = await TestApi.RegisterCustomer();
            var (me, _) = await TestApi.RegisterCustomer();

            TestApi.SignIn(me);
            await values.AddCustomerPricingToolFavorites(new AddCustomerPricingToolFavoritesRequest { CatalogEntryId = 1003, CustomerId = me });
            await values.AddCustomerPricingToolFavorites(new AddCustomerPricingToolFavoritesRequest { CatalogEntryId = 1100, CustomerId = me });
            var mine = (await values.GetCustomerPricingToolFavorites(0, 5)).Data;
            // 1100 was added after 1003 and comes first, so the list is ordered newest first.
            Assert.Equal(new long[] { 1100, 1003 }, mine.Select(f => f.CatalogEntryId));
            Assert.All(mine, f => Assert.Equal(me, f.CustomerId));

            TestApi.SignIn(other);
            // Signed in as the other customer, the same call with the same paging returns nothing.
            Assert.Empty((await values.GetCustomerPricingToolFavorites(0, 5)).Data);

            TestApi.SignIn(me);
            var gone = mine[0];
            // The delete request carries the row's own id together with its customer and entry,
            // plus the paging values of the list it came from.
            await values.DeleteCustomerPricingToolFavorites(new DeleteCustomerPricingToolFavoritesRequest
            {
                CatalogEntryId = gone.CatalogEntryId, CustomerId = gone.CustomerId, Id = gone.Id, Skip = 0, Take = 5,
            });
            Assert.Equal(new long[] { 1003 }, (await values.GetCustomerPricingToolFavorites(0, 5)).Data.Select(f => f.CatalogEntryId));
        }
    }
}
