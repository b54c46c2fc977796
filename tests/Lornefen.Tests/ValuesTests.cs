/*
 * Drives the app's values screens end to end. TestApp starts the app as a given customer, runs
 * page-model commands or tap recognizers as if tapped, and polls with Until until the expected
 * page or data shows up. The private helpers walk dashboard, catalogs, group and series, so each
 * test starts from a known page. Platform effects are read back afterwards, such as alerts from
 * PhonePlatform.Alerts and browser launches from Opened.Log.
 */
using System.Windows.Input;
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Lornefen.Models;
using StubPlatform;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using CatalogItem = Lornefen.Models.CatalogItem;

namespace Lornefen.Tests
{
    /// <summary>
    /// Tests named V1 to V8 each follow one step of the values flow; the last test calls the series
    /// page model directly, with no app running.
    /// </summary>
    public class ValuesTests
    {
        [Fact]
        public async Task V1_CatalogStripShowsTheChosenCatalogsGroupsWithSponsorRows_AndASponsorOpensTheBrowser()
        {
            // Customer 102 is an existing account; tests that read per-customer data register a
            // new one instead.
            var values = await OpenValues(102);
            var strip = TestApp.Top.FindByName<SfListView>("listView");
            Assert.Equal(new[] { "United States Coins", "World Coins", "Paper Money" },
                strip.ItemViews.Select(v => ((CatalogItem)v.BindingContext).DisplayName));
            // The category heading on the catalogs page ends with ": ".
            Assert.Equal("United States Coins: ", values.SelectedCategoryName);
            // Two groups: the first sponsor row only follows a 5th group.
            Assert.Equal(new[] { "Small Cents", "Silver Dollars" }, values.GroupItems.Select(g => g.DisplayName));

            // The second catalog tile is World Coins. Its groups load after the tap, hence the
            // wait for Canada.
            TapView(strip.ItemViews[1]);
            await TestApp.Until(() => values.GroupItems.Any(g => g.DisplayName == "Canada"));
            Assert.Equal("World Coins: ", values.SelectedCategoryName);
            // Seven rows: the first five groups, then the sponsor row, then the sixth group.
            Assert.Equal(new[] { "Canada", "Mexico", "Great Britain", "France", "Germany", "Grade your coins with us", "Australia" },
                values.GroupItems.Select(g => g.DisplayName));
            var sponsor = Assert.Single(values.GroupItems, g => g.IsSponsor);
            Assert.Equal(5, values.GroupItems.ToList().IndexOf(sponsor));

            // The sponsor tap opens the browser and leaves the app on the catalogs page without
            // navigating.
            TestApp.Tap(values.OnGroupItemTapped, sponsor);
            await TestApp.Until(() => Opened.Log.Contains("browser https://grading.example"));
            Assert.IsType<ValuesPage>(TestApp.Top);

            // A stored catalog choice that the catalog no longer has fails one load only.
            Preferences.Set("PreselectedCatalogItem", 99L);
            await OpenValues(102);
            // Opening with the unknown stored catalog raises exactly one alert with this title.
            Assert.Equal("Something went wrong!", Assert.Single(PhonePlatform.Alerts).Title);
            // The next open shows no alert and falls back to the first catalog, so the bad choice
            // affects only one load.
            values = await OpenValues(102);
            Assert.Empty(PhonePlatform.Alerts);
            Assert.Equal("United States Coins: ", values.SelectedCategoryName);
        }

        [Fact]
        public async Task V2_GroupOpensItsSeries_AnotherGroupOrCatalogChangesThem()
        {
            var values = await OpenValues(102);
            // Group 10 is Small Cents; tapping it opens the second page, whose series load after
            // it appears.
            TestApp.Tap(values.OnGroupItemTapped, values.GroupItems.Single(g => g.Id == 10));
            var second = await OpenedSeriesList();
            // On this page the category name has no ": " suffix, while the group name keeps it.
            Assert.Equal("United States Coins", second.SelectedCategoryName);
            Assert.Equal("Small Cents: ", second.SelectedGroupName);
            // A list of up to 4 series ends with a sponsor row.
            Assert.Equal(new[] { "Lincoln Cents", "Indian Head Cents", "Grade your coins with us" },
                second.SeriesItems.Select(s => s.IsSponsor ? s.DisplayName : s.SeriesName));
            // secondList shows two rows against three SeriesItems, so the sponsor row is not among
            // its item views.
            Assert.Equal(2, TestApp.Top.FindByName<SfListView>("secondList").ItemViews.Count);

            // Choosing another group on the second page reloads its series in place, without
            // opening a new page.
            TestApp.Tap(second.OnGroupItemTapped, second.GroupItems.Single(g => g.Id == 11));
            await TestApp.Until(() => second.SeriesItems.Any(s => s.Id == 110));
            Assert.Equal("Silver Dollars: ", second.SelectedGroupName);

            // Back from a series, the group tiles keep their names.
            var names = second.GroupItems.Select(g => g.DisplayName).ToList();
            TestApp.Tap(second.OnSeriesItemTapped, second.SeriesItems.Single(s => s.Id == 110));
            await TestApp.Until(() => TestApp.Top is SeriesResultsPage && TestApp.Model<SeriesResultsPageModel>().CoinDateList != null);
            TestApp.Tap(TestApp.Model<SeriesResultsPageModel>().OnBackButtonTapped);
            await TestApp.Until(() => TestApp.Top is ValuesSecondPage);
            Assert.Equal(names, second.GroupItems.Select(g => g.DisplayName));

            // The third tile in the top strip is Paper Money. Tapping it goes back to the catalogs
            // page with that catalog chosen, once IsBusy clears.
            TapView(TestApp.Top.FindByName<SfListView>("toplist").ItemViews[2]);
            await TestApp.Until(() => TestApp.Top is ValuesPage && !TestApp.Model<ValuesPageModel>().IsBusy);
            Assert.Equal("Paper Money: ", TestApp.Model<ValuesPageModel>().SelectedCategoryName);
            Assert.Equal(new[] { "Small Size Notes" }, TestApp.Model<ValuesPageModel>().GroupItems.Select(g => g.DisplayName));
        }

        [Fact]
        public async Task V3_EntriesNestUnderTheirType_ExpandShowsChildren_TapLogsRecentlyViewedAndOpensDetail()
        {
            // A new customer starts with no recently viewed entries, which lets the Single check
            // below hold.
            var (customer, _) = await TestApi.RegisterCustomer();
            var results = await OpenSeries100(customer);
            // The count covers the two root rows only, not children or the sponsor row.
            Assert.Equal("2 Results", results.TotalResults);
            // The sponsor row is appended last and has Id 0.
            Assert.Equal(new long[] { 1000, 1003, 0 }, results.SeriesResults.Select(r => r.Id));
            Assert.True(results.SeriesResults[2].IsSponsor);

            var list = TestApp.Top.FindByName<SfListView>("listView");
            // The right.png arrow in the first row expands it.
            TapView(TestApp.Descendants(list.ItemViews[0]).OfType<Image>().Single(i => i.Source is FileImageSource f && f.File == "right.png"));
            // Expanding inserts the two children right after their type row: 3 rows become 5.
            await TestApp.Until(() => list.ItemViews.Count == 5);
            Assert.Equal(new long[] { 1000, 1001, 1002, 1003, 0 }, list.ItemViews.Select(v => ((SeriesResult)v.BindingContext).Id));
            // Once expanded, the arrow becomes close.png.
            Assert.Equal("close.png", results.SeriesResults[0].ImageExpand);

            // Row 1 is entry 1001, the first child under type row 1000.
            var (command, parameter) = EntryTap(list.ItemViews[1]);
            TestApp.Tap(command, parameter);
            await TestApp.Until(() => TestApp.Top is DetailMainPage);
            // Opening the entry records it as recently viewed for the signed-in customer.
            var recent = await new ValuesProcessor(new ApiService()).GetCustomerRecentlyViewed(0, 5);
            Assert.Equal(1001, Assert.Single(recent.Data).CatalogEntryId);
            var handedOn = results.Breadcrumb;
            // The breadcrumb carries catalog 1, group 10, series 100 and entry 1001, with the item
            // id set to the same 1001.
            Assert.Equal((1, 10, 100, 1001L, 1001L), (handedOn.CatalogId, handedOn.GroupId, handedOn.SeriesId, handedOn.EntryId, handedOn.ItemId));
            // CoinDateList is keyed by entry id; entry 1001 maps to its date text.
            Assert.Equal("1909-S", handedOn.CoinDateList[1001]);

            // Back asked for three pops goes down the stack, one page at a time, to the catalogs.
            TestApp.Tap((await TestApp.On<DetailMainPage, DetailMainPageModel>()).OnBackButtonTapped, "3");
            await TestApp.Until(() => TestApp.Top is ValuesPage);
        }

        [Fact]
        public async Task V7_FilterButtonOpensTheFilterPage_AndItsCloseButtonReturns()
        {
            var results = await OpenSeries100(102);
            // The filter.png icon on the series results page opens the filter page.
            TapView(TestApp.Descendants(TestApp.Top).OfType<Image>().Single(i => i.Source is FileImageSource f && f.File == "filter.png"));
            await TestApp.Until(() => TestApp.Top is ValuesFilterPage);
            // The filter page model is handed the series being viewed, 100.
            Assert.Equal(100, TestApp.Model<ValuesFilterPageModel>().SeriesId);

            // Single holds here because no row is expanded, and an expanded row's image also uses
            // close.png.
            TapView(TestApp.Descendants(TestApp.Top).OfType<Image>().Single(i => i.Source is FileImageSource f && f.File == "close.png"));
            await TestApp.Until(() => TestApp.Top is SeriesResultsPage);
            // Closing returns to the same page-model instance, with its three rows (two roots and
            // the sponsor) unchanged.
            Assert.Same(results, TestApp.Top.BindingContext);
            Assert.Equal(3, results.SeriesResults.Count);
        }

        [Fact]
        public async Task V8_CountriesListed_LetterJumps_SearchFilters_CountryOpensItsPdf()
        {
            var (customer, _) = await TestApi.RegisterCustomer();
            // The grant lets the Banknote Book publication open without asking the customer to
            // subscribe.
            TestApi.Server.GrantSubscription(customer, "Banknote Book");
            // The camera icon shows to beta testers, as their log-in stores.
            Preferences.Set("IsBetaTester", true);
            TestApp.Start(customer);
            var home = await TestApp.Dashboard();
            // The tile picked is the subscribed one, not a MustSubscribe tile with the same name.
            TestApp.Tap(home.OnPublicationTapped, home.PdfList.Single(p => p.IssueName == "The Banknote Book" && !p.MustSubscribe));
            await TestApp.Until(() => TestApp.Top is ByCountryPage);
            var page = TestApp.Top;
            var model = TestApp.Model<ByCountryPageModel>();
            var list = page.FindByName<SfListView>("listView");
            // Countries load after the page appears, so the test waits for both rows.
            await TestApp.Until(() => list.ItemViews.Count == 2);
            Assert.Equal(new[] { "Canada", "France" }, list.ItemViews.Select(v => ((CountryItem)v.BindingContext).Chapter));

            // The letter strip is the list view bound to the model's Alphabet; the test finds it
            // that way, not by name.
            var letters = TestApp.Descendants(page).OfType<SfListView>().Single(l => l.ItemsSource == model.Alphabet);
            Assert.Equal(26, letters.ItemViews.Count);
            // Tapping a letter scrolls the country list to the first country with that letter, not
            // filtering it.
            letters.TapItem("F");
            Assert.Equal("France", ((CountryItem)list.ScrolledToItem).Chapter);

            TestApp.Tap(model.OnSearchIconTapped);
            var search = TestApp.Descendants(page).OfType<SearchBar>().Single();
            Assert.True(search.IsVisible);
            // The upper-case text matches Canada, so the search ignores case. The list filters at
            // once, with no wait.
            search.Text = "CAN";
            Assert.Equal(new[] { "Canada" }, list.ItemViews.Select(v => ((CountryItem)v.BindingContext).Chapter));

            list.TapItem(list.ItemViews[0].BindingContext);
            // The PDF page counts as open only once its file stream has been loaded.
            await TestApp.Until(() => TestApp.Top is PdfViewPage && TestApp.Model<PdfViewPageModel>().PdfFileStream != null);

            await TestApp.Top.Navigation.PopAsync();
            // Only a camera.png whose parent is visible counts; this icon shows because
            // IsBetaTester was set.
            TapView(TestApp.Descendants(page).OfType<Image>().Single(i => i.Parent is View { IsVisible: true } && i.Source is FileImageSource f && f.File == "camera.png"));
            await TestApp.Until(() => TestApp.Top is CameraPage);
        }

        [Fact]
        public void SeriesResults_PrefixFontShrinksPastKeyDateLength_AndANullPrefixKeepsTheDefault()
        {
            // Null is passed for both constructor arguments, since FontSizePrefix needs neither of
            // them.
            var model = new SeriesResultsPageModel(null, null);
            Assert.Equal(20, model.FontSizePrefix(null));
            // "Key Date" is 8 characters and keeps the default size of 20.
            Assert.Equal(20, model.FontSizePrefix("Key Date"));
            // "1909-S VDB" is 10 characters, longer than "Key Date", so the size drops to 16.
            Assert.Equal(16, model.FontSizePrefix("1909-S VDB"));
        }

        /// <summary>
        /// Starts the app as the customer, taps the values button in the dashboard's bottom bar and
        /// waits for the catalogs page model.
        /// </summary>
        static async Task<ValuesPageModel> OpenValues(long customer)
        {
            TestApp.Start(customer);
            var home = await TestApp.Dashboard();
            TestApp.Tap(home.BottomNavButtonTapped, "values");
            return await TestApp.On<ValuesPage, ValuesPageModel>();
        }

        static async Task<ValuesSecondPageModel> OpenedSeriesList()
        {
            // The second page appears before its series load, so this waits until SeriesItems is
            // set.
            await TestApp.Until(() => TestApp.Top is ValuesSecondPage && TestApp.Model<ValuesSecondPageModel>().SeriesItems != null);
            return TestApp.Model<ValuesSecondPageModel>();
        }

        /// <summary>
        /// Walks catalogs, then group 10, then series 100, and waits for the results page to have
        /// its date list.
        /// </summary>
        static async Task<SeriesResultsPageModel> OpenSeries100(long customer)
        {
            var values = await OpenValues(customer);
            TestApp.Tap(values.OnGroupItemTapped, values.GroupItems.Single(g => g.Id == 10));
            var second = await OpenedSeriesList();
            TestApp.Tap(second.OnSeriesItemTapped, second.SeriesItems.Single(s => s.Id == 100));
            await TestApp.Until(() => TestApp.Top is SeriesResultsPage && TestApp.Model<SeriesResultsPageModel>().CoinDateList != null);
            return TestApp.Model<SeriesResultsPageModel>();
        }

        /// <summary>What a tap on the view does: its tap recognizer's command with its parameter.</summary>
        static void TapView(View view)
        {
            // Single throws unless the view has exactly one tap recognizer.
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().Single();
            TestApp.Tap(tap.Command, tap.CommandParameter);
        }

        /// <summary>The shown part of an entry row that opens the entry.</summary>
        static (ICommand, object) EntryTap(View row)
        {
            // Among visible views, the one recognizer with a command whose parent is a
            // StackLayout; Single throws if there are none or several.
            var tap = TestApp.Descendants(row).OfType<View>().Where(v => v.IsVisible)
                .SelectMany(v => v.GestureRecognizers.OfType<TapGestureRecognizer>()).Single(t => t.Command != null && t.Parent is StackLayout);
            return (tap.Command, tap.CommandParameter);
        }
    }
}
