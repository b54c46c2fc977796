/*
 * Tests the customer's own lists and the publications area. Favourites and recently viewed are
 * seeded through ValuesProcessor against the API. The app is then started and navigated from the
 * dashboard's bottom bar, and the lists, swipe deletes and taps are checked against both the page
 * models and the server. OpenPublications reaches the publications list, with access set by
 * granting subscriptions on TestApi.Server. The helpers read a list container's visibility, a
 * tile's first tap gesture and a tile's title label.
 */
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using StubPlatform;
using Syncfusion.ListView.XForms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    public class MineTests
    {
        [Fact]
        public async Task M1_FavouritesAndRecent_ListTheCustomersEntries_OpenOne_DeleteOne()
        {
            var (id, _) = await TestApi.RegisterCustomer();
            // GetCustomerPricingToolFavorites and GetCustomerRecentlyViewed take no id, so this
            // sign-in decides whose lists they read.
            TestApi.SignIn(id);
            var values = new ValuesProcessor(new ApiService());
            // Each entry is added to both lists with 1001 first, so 12001 is the newest in each.
            foreach (var entry in new long[] { 1001, 12001 })
            {
                await values.AddCustomerPricingToolFavorites(new AddCustomerPricingToolFavoritesRequest { CustomerId = id, CatalogEntryId = entry });
                await values.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest { CustomerId = id, CatalogEntryId = entry });
            }

            TestApp.Start(id);
            TestApp.Tap((await TestApp.Dashboard()).BottomNavButtonTapped, "more");
            TestApp.Tap((await TestApp.On<MorePage, MorePageModel>()).OnMyCALREBEXTapped);
            var mine = await TestApp.On<MyCalrebexPage, MyCalrebexPageModel>();
            // The page holds two lists, one per tab: favourites first, then recently viewed.
            var lists = TestApp.Descendants(TestApp.Top).OfType<SfListView>().ToList();
            var (favourites, recent) = (lists[0], lists[1]);

            await TestApp.Until(() => favourites.ItemViews.Count == 2);
            // Favourites are listed newest first, so 12001 comes before 1001.
            Assert.Equal(new long[] { 12001, 1001 }, mine.FavoriteEntries.Select(f => f.CatalogEntryId));
            Assert.Equal(mine.FavoriteEntries.Select(f => f.DisplayTitle), favourites.ItemViews.Select(Title));
            // The note (catalog 12) has no image of its own: it shows the Banknote Book logo.
            Assert.EndsWith("bnblogo.png", mine.FavoriteEntries[0].ImageUrl);
            // Only the favourites tab's container is visible at first.
            Assert.True(Shown(favourites) && !Shown(recent));

            // Running the swipe item's command on the first tile (12001) deletes it on the server
            // too, leaving only 1001.
            var swipe = Tap(favourites.SwipeItem(mine.FavoriteEntries[0]));
            TestApp.Tap(swipe.Command, swipe.CommandParameter);
            await TestApp.Until(() => favourites.ItemViews.Count == 1);
            Assert.Equal(1001, Assert.Single((await values.GetCustomerPricingToolFavorites()).Data).CatalogEntryId);

            // Tab "1" makes the recently viewed container the visible one.
            TestApp.Tap(mine.OnTabSelected, "1");
            await TestApp.Until(() => recent.ItemViews.Count == 2);
            Assert.True(Shown(recent) && !Shown(favourites));
            Assert.Equal(new long[] { 12001, 1001 }, mine.RecentlyViewedItems.Select(r => r.CatalogEntryId));
            Assert.Equal(mine.RecentlyViewedItems.Select(r => r.DisplayTitle), recent.ItemViews.Select(Title));
            swipe = Tap(recent.SwipeItem(mine.RecentlyViewedItems[0]));
            TestApp.Tap(swipe.Command, swipe.CommandParameter);
            await TestApp.Until(() => mine.RecentlyViewedItems.Count == 1);
            Assert.Equal(1001, Assert.Single((await values.GetCustomerRecentlyViewed()).Data).CatalogEntryId);

            // This makes 1002 the newest recent item. After 1001 is opened below, 1001 is ahead of
            // 1002 and the list still holds two entries, so the existing 1001 record is not
            // repeated.
            await values.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest { CustomerId = id, CatalogEntryId = 1002 });
            TestApp.Tap(mine.OnTabSelected, "0");
            await TestApp.Until(() => Shown(favourites) && favourites.ItemViews.Count == 1);
            // Tapping the remaining favourite opens its detail page with ItemId 1001.
            var open = Tap(favourites.ItemViews[0]);
            TestApp.Tap(open.Command, open.CommandParameter);
            var detail = await TestApp.On<DetailMainPage, DetailMainPageModel>();
            Assert.Equal(1001, detail.InitData.ItemId);
            Assert.Equal("1909-S VDB Lincoln Cent", detail.PageTitle);
            // Opening a favourite logs it as recently viewed before it shows the entry's detail.
            Assert.Equal(new long[] { 1001, 1002 }, (await values.GetCustomerRecentlyViewed()).Data.Select(r => r.CatalogEntryId));
        }

        [Fact]
        public async Task M2_AGrantedPublicationIsListed_AndOpensInTheViewerWithItsPages()
        {
            var (id, _) = await TestApi.RegisterCustomer();
            // Granting this subscription gives the customer the two issues listed below.
            TestApi.Server.GrantSubscription(id, "Lornefen");
            var publications = await OpenPublications(id);
            var list = TestApp.Descendants(TestApp.Top).OfType<SfListView>().Single();
            // The list fills after the page appears, so the test waits for both tiles.
            await TestApp.Until(() => list.ItemViews.Count == 2);
            Assert.False(publications.NoData);
            Assert.Equal(new[] { "Lornefen Monthly June 2024", "Lornefen Monthly Special Edition March 2024" }, list.ItemViews.Select(Title));

            var open = Tap(list.ItemViews[0]);
            TestApp.Tap(open.Command, open.CommandParameter);
            var view = await TestApp.On<PdfViewPage, PdfViewPageModel>();
            // The viewer page takes its title from the tapped tile.
            Assert.Equal("Lornefen Monthly June 2024", view.Title);
            var viewer = TestApp.Descendants(TestApp.Top).OfType<SfPdfViewer>().Single();
            // lornefen-2024-06.pdf has two pages.
            await TestApp.Until(() => viewer.PageCount == 2 && viewer.PageNumber == 1);
            Assert.Empty(PhonePlatform.Alerts);
        }

        [Fact]
        public async Task M2_AnUnpaidCustomerSeesNoPublications_AGuestIsAskedToSignIn()
        {
            var (id, _) = await TestApi.RegisterCustomer();
            var publications = await OpenPublications(id);
            // PdfList stays null until loading finishes. For a customer without a subscription it
            // becomes empty rather than null, and NoData is set.
            await TestApp.Until(() => publications.PdfList != null);
            Assert.True(publications.NoData);
            Assert.Empty(publications.PdfList);
            Assert.Empty(TestApp.Descendants(TestApp.Top).OfType<SfListView>().Single().ItemViews);

            publications = await OpenPublications(null);
            // A guest's list is not loaded: PdfList stays null while NoData is set.
            Assert.True(publications.NoData);
            Assert.Null(publications.PdfList);
            TestApp.Tap(publications.BottomNavButtonTapped, "more");
            // The publications entry in More checks sign-in and alerts a guest instead of opening.
            TestApp.Tap((await TestApp.On<MorePage, MorePageModel>()).OnPdfViewTapped);
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 1);
            Assert.Equal("Please sign in to use this feature", PhonePlatform.Alerts[0].Message);
        }

        [Fact]
        public async Task M2_TheBanknoteBookOpensByCountry()
        {
            var (id, _) = await TestApi.RegisterCustomer();
            // This subscription alone makes CanAccessBnB true and lists a single tile, which opens
            // the by-country page.
            TestApi.Server.GrantSubscription(id, "Banknote Book");
            TestApp.Start(id);
            TestApp.Tap((await TestApp.Dashboard()).BottomNavButtonTapped, "more");
            TestApp.Tap((await TestApp.On<MorePage, MorePageModel>()).OnPdfViewTapped);
            var publications = await TestApp.On<PdfListPage, PdfListPageModel>();
            await TestApp.Until(() => publications.CanAccessBnB);
            var list = TestApp.Descendants(TestApp.Top).OfType<SfListView>().Single();
            Assert.Equal("The Banknote Book", Title(Assert.Single(list.ItemViews)));

            var open = Tap(list.ItemViews[0]);
            TestApp.Tap(open.Command, open.CommandParameter);
            await TestApp.Until(() => TestApp.Top is ByCountryPage);
        }

        /// <summary>Starts the app (signed in with the id, else as a guest from Login) and opens Publications from the home page's bottom bar.</summary>
        static async Task<RootPdfListPageModel> OpenPublications(long? custId)
        {
            TestApp.Start(custId);
            if (custId == null)
                TestApp.Tap(TestApp.Model<LoginPageModel>().OnGuestButtonTapped);
            TestApp.Tap((await TestApp.Dashboard()).BottomNavButtonTapped, "publications");
            var publications = await TestApp.On<RootPdfListPage, RootPdfListPageModel>();
            // Startup alerts are cleared so each test counts only its own.
            PhonePlatform.Alerts.Clear();
            return publications;
        }

        /// <summary>
        /// Each list sits inside its own tab container, so the container's visibility shows which
        /// tab is showing.
        /// </summary>
        static bool Shown(View list) => ((View)list.Parent).IsVisible;

        /// <summary>The tap a tile or swipe view takes (its first tap gesture).</summary>
        static TapGestureRecognizer Tap(View view) =>
            TestApp.Descendants(view).OfType<View>().SelectMany(v => v.GestureRecognizers).OfType<TapGestureRecognizer>().First();

        /// <summary>The first label of a tile: its title.</summary>
        static string Title(View tile) => TestApp.Descendants(tile).OfType<Label>().First(l => !string.IsNullOrEmpty(l.Text)).Text;
    }
}
