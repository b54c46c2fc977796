/*
 * Checks the home page against the server. Tests register customers through TestApi, seed recently
 * viewed and favourite entries with the processors the app uses, and start the app signed in. They
 * then compare what the cards show with data fetched directly. Cards are read by walking each
 * realised SfListView item view for visible labels, so texts are matched by position, with the
 * first label as the title. Back leaves a detail page and waits for a new SponsoredDealers
 * reference on the home model as the sign the page reloaded.
 */
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Lornefen.Controls;
using StubPlatform;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    public class DashboardTests
    {
        [Fact]
        public async Task D1_HomeShowsTheServersDataAndAnOfferForEachProductTheCustomerLacks()
        {
            var customer = await TestApi.RegisterCustomer();
            TestApi.SignIn(customer.Id);
            var values = new ValuesProcessor(new ApiService());
            // Seeded before the app starts, so the first load already lists entry 1001 as recently
            // viewed and 1003 as a favourite.
            await values.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest { CustomerId = customer.Id, CatalogEntryId = 1001 });
            await values.AddCustomerPricingToolFavorites(new AddCustomerPricingToolFavoritesRequest { CustomerId = customer.Id, CatalogEntryId = 1003 });

            var (home, _) = await Home(customer.Id);
            Assert.Empty(PhonePlatform.Alerts);
            var spot = await values.GetSnapPrices();
            // xUnit's Subset takes the superset first: all four metal prices must be among the
            // scroller's label texts.
            Assert.Subset(Texts(home.FindByName<SpotPricesScroller>("spotPrices")).ToHashSet(), new HashSet<string> { spot.Gold, spot.Silver, spot.Platinum, spot.Palladium });
            // Each card's first label must equal the server's names in order: the catalog here,
            // then news fetched with (0, 25) and events with (0, 10).
            Assert.Equal((await values.GetCatalog()).Data.Select(c => c.DisplayName), Cards(home, "catalogsList").Select(t => t[0]));
            Assert.Equal((await new NewsProcessor(new ApiService()).GetFeed(0, 25)).Blogs.Select(b => b.PostTitle), Cards(home, "newsList").Select(t => t[0]));
            Assert.Equal((await new EventProcessor(new ApiService()).GetEvents(0, 10)).Data.Select(e => e.EventName), Cards(home, "eventsList").Select(t => t[0]));
            // Dealer names sit in each card's second label and are sorted first, so their order on
            // the page is not checked.
            Assert.Equal(new[] { "Archer Rare Coins", "Bayside Currency" }, Cards(home, "dealersList").Select(t => t[1]).OrderBy(n => n));
            // Single returns the one card, whose first label is the entry's name.
            Assert.Equal("VDB Lincoln Cent", Assert.Single(Cards(home, "recentList"))[0]);
            Assert.Equal("Doubled Die Obverse Lincoln Cent", Assert.Single(Cards(home, "favoritesList"))[0]);
            Assert.Equal("home", home.FindByName<BottomNav>("bottomNav").SelectedPage);

            var offers = List(home, "publicationsList").ItemViews.Select(v => (CustomerMobileProductPdfDto)v.BindingContext).ToList();
            // Without a subscription, all seven products are offered and each is marked
            // MustSubscribe.
            Assert.Equal(7, offers.Count);
            Assert.All(offers, o => Assert.True(o.MustSubscribe));

            // After the grant, the app is started again and must raise a success alert. One offer
            // drops out, 7 to 6, and two Lornefen Monthly issues appear unlocked.
            TestApi.Server.GrantSubscription(customer.Id, "Lornefen");
            (home, _) = await Home(customer.Id);
            await TestApp.Until(() => PhonePlatform.Alerts.Any(a => a.Title == "Subscription successful!"));
            var shown = List(home, "publicationsList").ItemViews.Select(v => (CustomerMobileProductPdfDto)v.BindingContext).ToList();
            Assert.Equal(6, shown.Count(p => p.MustSubscribe));
            Assert.DoesNotContain(shown, p => p.MustSubscribe && p.IssueName == "Lornefen Monthly");
            Assert.Equal(new[] { "Lornefen Monthly", "Lornefen Monthly Special Edition" }, shown.Where(p => !p.MustSubscribe).Select(p => p.IssueNameWithoutDate));
        }

        [Fact]
        public async Task D2_SpotPricesOpenFromTheScrollerAndShowTheFourMetals()
        {
            var (home, model) = await Home(102);
            // The dealers reference taken now is compared after going back, to tell when the home
            // page has reloaded.
            var dealers = model.SponsoredDealers;
            TapOn(home.FindByName<SpotPricesScroller>("spotPrices"));
            var spotPrices = await TestApp.On<SpotPricesPage, SpotPricesPageModel>();
            await TestApp.Until(() => spotPrices.SnapPrices != null);

            var spot = await new ValuesProcessor(new ApiService()).GetSnapPrices();
            // Prices are shown prefixed with $, alongside the gold change. The trend arrows
            // checked next are the 15-wide images in grid column 2, in metal order.
            Assert.Subset(Texts(TestApp.Top).ToHashSet(), new HashSet<string> { "$" + spot.Gold, "$" + spot.Silver, "$" + spot.Platinum, "$" + spot.Palladium, spot.GoldChange });
            // Gold rose, silver fell, platinum stayed, palladium rose by 0.35.
            Assert.Equal(new[] { "UpGreen.png", "redDown.png", "flatArrow.png", "UpGreen.png" },
                TestApp.Descendants(TestApp.Top).OfType<Image>().Where(i => Grid.GetColumn(i) == 2 && i.WidthRequest == 15).Select(i => ((FileImageSource)i.Source).File));
            TestApp.Tap(spotPrices.OnBackButton);
            // Back on the home page, which loads again, with the newest news still shown.
            await TestApp.Until(() => TestApp.Top == home && model.SponsoredDealers != dealers);
            await TestApp.Dashboard();
            // Still 25 news items after the reload, the size of the first page fetched in D1.
            Assert.Equal(25, model.NewsItems.Count);
        }

        [Fact]
        public async Task D3_CatalogTileOpensValuesForThatCatalog()
        {
            var (home, _) = await Home(102);
            TapOn(List(home, "catalogsList").ItemViews.Single(v => ((Models.CatalogItem)v.BindingContext).Id == 12));

            // Read before waiting: the tap is expected to have created the values model,
            // preselected with catalog 12, by the time TapOn returns.
            Assert.Equal(12, TestApp.Model<ValuesPageModel>().PreselectedCatalogItem.Id);
            await TestApp.On<ValuesPage, ValuesPageModel>();
        }

        [Fact]
        public async Task D4_RecentAndFavouriteTilesOpenTheEntry_AndSwipeDeletesThem()
        {
            var customer = await TestApi.RegisterCustomer();
            TestApi.SignIn(customer.Id);
            var values = new ValuesProcessor(new ApiService());
            await values.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest { CustomerId = customer.Id, CatalogEntryId = 1001 });
            await values.AddCustomerPricingToolFavorites(new AddCustomerPricingToolFavoritesRequest { CustomerId = customer.Id, CatalogEntryId = 1003 });
            var (home, model) = await Home(customer.Id);
            var recent = List(home, "recentList");
            var favourites = List(home, "favoritesList");

            // Each tile opens a detail page, and Back waits for the home page to reload before the
            // next tap.
            await Opens<DetailMainPageModel>(() => TapOn(recent.ItemViews[0]));
            await Back(home);
            await Opens<DetailMainPageModel>(() => TapOn(favourites.ItemViews[0]));
            await Back(home);
            // Opening a favourite also logs it as recently viewed.
            Assert.Equal(new long[] { 1003, 1001 }, (await values.GetCustomerRecentlyViewed(0, 5)).Data.Select(r => r.CatalogEntryId));

            Assert.Equal(2, recent.ItemViews.Count);
            // SwipeItem gives the swipe view of the 1001 entry. Tapping it must delete the entry
            // from the list and on the server.
            TapOn(recent.SwipeItem(model.RecentlyViewedItems.Single(r => r.CatalogEntryId == 1001)));
            await TestApp.Until(() => recent.ItemViews.Count == 1);
            Assert.Equal(new long[] { 1003 }, (await values.GetCustomerRecentlyViewed(0, 5)).Data.Select(r => r.CatalogEntryId));

            TapOn(favourites.SwipeItem(model.FavoriteEntries[0]));
            // Deleting the last favourite must also switch on the empty-favourites state.
            await TestApp.Until(() => favourites.ItemViews.Count == 0 && model.NoFavsAvailable);
            Assert.Empty((await values.GetCustomerPricingToolFavorites(0, 5)).Data);
            Assert.Empty(PhonePlatform.Alerts);
        }

        [Fact]
        public async Task D5_PublicationOpensThePdf_OfferOpensTheBrowser_BanknoteBookOpensByCountry()
        {
            var customer = await TestApi.RegisterCustomer();
            TestApi.Server.GrantSubscription(customer.Id, "Lornefen");
            TestApi.Server.GrantSubscription(customer.Id, "Banknote Book");
            var (home, _) = await Home(customer.Id);
            View Tile(Func<CustomerMobileProductPdfDto, bool> which) =>
                List(home, "publicationsList").ItemViews.First(v => which((CustomerMobileProductPdfDto)v.BindingContext));

            var issue = Tile(p => p.IssueNameWithoutDate == "Lornefen Monthly");
            await Opens<PdfViewPageModel>(() => TapOn(issue));
            Assert.Equal("lornefen-2024-06.pdf", ((CustomerMobileProductPdfDto)issue.BindingContext).FileName);

            // An offer the customer lacks opens the publisher's page in the browser, checked
            // through the Opened log.
            TapOn(Tile(p => p.MustSubscribe && p.IssueName == "Greensheet"));
            await TestApp.Until(() => Opened.Log.Contains("browser https://www.publisher.example/publications/greensheet"));

            // With the Banknote Book granted, its unlocked tile opens the by-country page.
            await Opens<ByCountryPageModel>(() => TapOn(Tile(p => !p.MustSubscribe && p.IssueName == "The Banknote Book")));
        }

        [Fact]
        public async Task D6_NewsEventAndDealerTilesOpenTheirDetails_AndSeeAllOpensTheList()
        {
            var (home, _) = await Home(102);

            await Opens<NewItemPageModel>(() => TapOn(List(home, "newsList").ItemViews[0]));
            await Back(home);
            await Opens<EventDetailPageModel>(() => TapOn(List(home, "eventsList").ItemViews[0]));
            await Back(home);
            await Opens<DealersDetailPageModel>(() => TapOn(List(home, "dealersList").ItemViews[0]));
            await Back(home);
            await Opens<EventsPageModel>(() => TapOn(home.FindByName<Label>("seeAllEvents")));
        }

        [Fact]
        public async Task D7_SubscribeAndComparePackagesOpenTheBrowser()
        {
            var (home, model) = await Home(102);
            Assert.True(model.UserIsFreeTier);

            // Both buttons open the same subscribe address, so the log must hold it twice.
            home.FindByName<SfButton>("subscribeButton").SendClicked();
            home.FindByName<SfButton>("compareButton").SendClicked();
            await TestApp.Until(() => Opened.Log.Count(o => o == "browser https://www.publisher.example/about/subscribe") == 2);
        }

        /// <summary>Starts the app signed in as the customer and waits until the home page has loaded.</summary>
        static async Task<(Page Home, DashboardPageModel Model)> Home(long custId)
        {
            // Start with an id signs that customer in. The page returned is whatever is on top
            // once the dashboard model has loaded.
            TestApp.Start(custId);
            var model = await TestApp.Dashboard();
            return (TestApp.Top, model);
        }

        static SfListView List(Page page, string name) => page.FindByName<SfListView>(name);

        /// <summary>The texts each realised card of a list shows, card by card.</summary>
        static List<List<string>> Cards(Page page, string list) => List(page, list).ItemViews.Select(Texts).ToList();

        /// <summary>
        /// Labels are collected in tree order, with hidden or empty ones skipped, which is why card
        /// texts are compared by position.
        /// </summary>
        static List<string> Texts(Element element) =>
            TestApp.Descendants(element).OfType<Label>().Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).Select(l => l.Text).ToList();

        /// <summary>A tap on the view: its first tap gesture (its own or a child's) fires.</summary>
        static void TapOn(View view) =>
            TestApp.Descendants(view).OfType<View>().SelectMany(v => v.GestureRecognizers).OfType<TapGestureRecognizer>().First().SendTapped(view);

        /// <summary>Runs a tap and waits until it has pushed a page for TModel.</summary>
        static async Task Opens<TModel>(Action tap)
        {
            tap();
            // Only the top page's model type is checked, so a page already on top with that model
            // type also passes.
            await TestApp.Until(() => TestApp.Top.BindingContext is TModel);
        }

        /// <summary>Goes back to the home page and waits until it has loaded again.</summary>
        static async Task Back(Page home)
        {
            var shown = (BasePageModel)TestApp.Top.BindingContext;
            var model = (DashboardPageModel)home.BindingContext;
            var dealers = model.SponsoredDealers;
            // The back tap is held until the shown page has stopped loading.
            await TestApp.Until(() => !shown.IsBusy);
            TestApp.Tap(shown.OnBackButtonTapped);
            // A new SponsoredDealers reference marks the home page's reload, and Dashboard then
            // waits for the rest of it.
            await TestApp.Until(() => TestApp.Top == home && model.SponsoredDealers != dealers);
            await TestApp.Dashboard();
        }
    }
}
