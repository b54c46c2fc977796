/*
 * Drives the entry detail page and the per-grade price page through the running app, as a user
 * would. OpenDetail starts the app, either signed in or as a guest, then pushes the detail page
 * model from the dashboard with a breadcrumb for entry 1001 and waits for the page. Each test then
 * reads the Syncfusion grid, chart and lists, or taps rows, chips and gestures. It checks the page
 * models, the alerts and browser openings recorded by PhonePlatform and Opened, and what the API
 * stored. The Text, Icon and Points helpers read a grid cell's label, its arrow image file and a
 * chart series' Y values.
 */
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Lornefen.Models;
using Newtonsoft.Json;
using StubPlatform;
using Syncfusion.ListView.XForms;
using Syncfusion.SfChart.XForms;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    /// <summary>Entry detail (V4) and one grade's price data (V5), opened as the app opens them.</summary>
    public class EntryDetailTests
    {
        [Fact]
        public async Task V4_GradeTableShowsTheServersPrices_AndTheChartGetsTheHistory()
        {
            // Customer 102 is signed in, and the page opens on entry 1001, whose date chip is
            // 1909-S.
            var (page, detail) = await OpenDetail(102);

            Assert.Equal("1909-S VDB Lincoln Cent", detail.PageTitle);
            var grid = page.FindByName<SfDataGrid>("dataGrid");
            // Column 0 of each row holds the grade label, with the plain grades first and the CAC
            // grades after them.
            Assert.Equal(new[] { "G-4", "F-12", "EF-40", "MS-63", "MS-65", "MS-63 CAC", "MS-65 CAC" }, grid.RowCells.Select(r => Text(r[0])));
            var g4 = grid.RowCells[0];
            // Columns 1 to 3 hold one price per source, in chart-series order. For G-4 they are
            // 750.00, 610.00 and 590.00, the last points of the three series checked below.
            Assert.Equal(new[] { "750.00", "610.00", "590.00" }, new[] { Text(g4[1]), Text(g4[2]), Text(g4[3]) });
            // Each price cell carries an arrow image. The first source went from 725 to 750 and
            // shows the up arrow, while the second stayed at 610 and shows the flat one.
            Assert.Equal("UpGreen.png", Icon(g4[1]));
            Assert.Equal("flatArrow.png", Icon(g4[2]));
            // Column 4 is hidden on the G-4 row but shown on MS-63, where columns 4 and 5 hold
            // 1525.00 and 1475.00.
            Assert.False(g4[4].IsVisible);
            var ms63 = grid.RowCells[3];
            Assert.Equal(new[] { "1525.00", "1475.00" }, new[] { Text(ms63[4]), Text(ms63[5]) });
            Assert.True(ms63[4].IsVisible);
            // The frame around the grid is sized from the row count: 7 rows × 40 + 50 = 330.
            Assert.Equal(7 * 40 + 50, page.FindByName<Frame>("GridFrame").HeightRequest);

            var chart = page.FindByName<SfChart>("TopChart");
            // The series keep this order and these labels, and the third series has only two
            // points.
            Assert.Equal(new[] { "CPG®", "Lornefen", "Greensheet" }, chart.Series.Select(s => s.Label));
            Assert.Equal(new[] { 700d, 725, 750 }, Points(chart.Series[0]));
            Assert.Equal(new[] { 600d, 610, 610 }, Points(chart.Series[1]));
            Assert.Equal(new[] { 580d, 590 }, Points(chart.Series[2]));
            Assert.Equal(4, page.FindByName<SfListView>("secondList").ItemViews.Count);

            // The date chips come from the breadcrumb's CoinDateList; the first, 1909-S for key
            // 1001, carries the #50CDD0 border.
            var chips = page.FindByName<SfListView>("coinDateList").ItemViews;
            Assert.Equal(Color.FromHex("#50CDD0"), ((Frame)((Grid)chips[0]).Children[0]).BorderColor);
            // Tapping the 1914-D chip reloads this same page and model, so the grid found above is
            // checked again once the title changes and IsBusy clears; it then has three rows.
            TapView(((Grid)chips[1]).Children[0]);
            await TestApp.Until(() => detail.PageTitle == "1914-D Lincoln Cent" && !detail.IsBusy);
            Assert.Equal(new[] { "G-4", "F-12", "MS-63" }, grid.RowCells.Select(r => Text(r[0])));
        }

        [Fact]
        public async Task V4_RowTapOpensThePriceDataOfThatGrade()
        {
            var (page, _) = await OpenDetail(102);
            // Row 5 is MS-63 CAC, so the price page gets grade 63 with the CAC flag and that row's
            // label.
            page.FindByName<SfDataGrid>("dataGrid").TapRow(5);

            var prices = await TestApp.On<EntryPriceDataPage, EntryPriceDataPageModel>();
            Assert.Equal(1001, prices.InitData.EntryId);
            Assert.Equal(63, prices.InitData.ItemGrade);
            Assert.True(prices.InitData.ItemIsCac);
            Assert.Equal("MS-63 CAC", prices.InitData.ItemGradeLabel);
            // The price page also loads the entry itself, and its id matches the one the page was
            // opened with.
            Assert.Equal(1001, prices.EntryPrice.EntryData.Id);

            // The breadcrumb's series chip opens that series.
            TestApp.Descendants(TestApp.Top).OfType<SfChipGroup>().Single().Chips.Single(c => c.Text == "Lincoln Cents").SendClicked();
            // The chip carries the breadcrumb's series, so the results page opens with the
            // SeriesId 100 set in OpenDetail.
            await TestApp.Until(() => TestApp.Top is SeriesResultsPage);
            Assert.Equal(100, TestApp.Model<SeriesResultsPageModel>().SeriesId);
        }

        [Fact]
        public async Task V5_AuctionRecordsAndImagesShown_ARowOpensItsUrl_ARowWithoutOneAlerts()
        {
            var (page, _) = await OpenDetail(102);
            // Row 3 is MS-63, which has two auction records and two images.
            page.FindByName<SfDataGrid>("dataGrid").TapRow(3);
            var prices = await TestApp.On<EntryPriceDataPage, EntryPriceDataPageModel>();

            var rows = TestApp.Top.FindByName<SfListView>("auctionList").ItemViews;
            Assert.Equal(new[] { "1909-S VDB 1C MS63 Red Brown", "1909-S VDB 1C MS63 Brown - PCGS" },
                rows.Select(r => ((Grid)((Grid)r).Children[1]).Children.OfType<Label>().First().Text));
            // A record with a URL opens it in the browser, which Opened logs as "browser" followed
            // by the URL.
            TapView(rows[0]);
            await TestApp.Until(() => Opened.Log.Count == 1);
            Assert.Equal("browser https://auctions.example/lots/3012", Opened.Log[0]);

            Assert.Equal(2, prices.AllImages.Count);
            // The carousel's second picture, realised from its template as the phone shows it, is tapped.
            var carousel = TestApp.Descendants(TestApp.Top).OfType<CarouselView>().Single();
            var picture = (View)carousel.ItemTemplate.CreateContent();
            picture.BindingContext = prices.Images[1];
            picture.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(picture);
            // The tap opens the modal gallery, which lists every image of the grade, not just the
            // tapped one.
            Assert.True(prices.GallaryIsVisible);
            var gallery = TestApp.Top.FindByName<SfListView>("modalGallery").ItemViews;
            Assert.Equal(2, gallery.Count);
            // The caption is four lines, each ending in a newline; the empty last part of the join
            // gives the trailing one.
            var caption = string.Join(Environment.NewLine, "1909-S VDB 1C MS63 Brown", "PCGS", "Sold $1680", "Stack's Bowers", "");
            Assert.Equal(caption, TestApp.Descendants(gallery.Single(v => v.BindingContext == prices.Images[1])).OfType<Label>().Single().Text);

            // Back returns to the same detail page, so the page returned by OpenDetail is still
            // the one on screen.
            TestApp.Tap(prices.OnBackButtonTapped);
            await TestApp.On<DetailMainPage, DetailMainPageModel>();
            // Row 4 is MS-65, whose only auction record has no URL. Tapping it raises an alert and
            // opens nothing, so the log still holds just the first opening.
            page.FindByName<SfDataGrid>("dataGrid").TapRow(4);
            await TestApp.On<EntryPriceDataPage, EntryPriceDataPageModel>();
            TapView(TestApp.Top.FindByName<SfListView>("auctionList").ItemViews.Single());
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 1);
            Assert.Equal("No additional information found.", PhonePlatform.Alerts[0].Title);
            Assert.Single(Opened.Log);
        }

        [Fact]
        public async Task V5_BookmarkStoresTheFavourite_AndTheHeartStaysFilledOnReturn()
        {
            // A fresh customer starts with no favourites, so the single stored favourite checked
            // below can only come from this tap.
            var (id, _) = await TestApi.RegisterCustomer();
            var (page, _) = await OpenDetail(id);
            page.FindByName<SfDataGrid>("dataGrid").TapRow(0);
            var prices = await TestApp.On<EntryPriceDataPage, EntryPriceDataPageModel>();
            Assert.True(prices.IsLoggedIn);
            Assert.Equal("heart.png", prices.HeartIcon);

            // Bookmarking saves the favourite on the server, alerts once, and sets HeartDisabled.
            TestApp.Tap(prices.OnBookmarkTapped);
            await TestApp.Until(() => prices.HeartDisabled);
            Assert.Equal("We've added this item to your favorites list.", PhonePlatform.Alerts.Single().Message);
            var favourites = await new ValuesProcessor(new ApiService()).GetCustomerPricingToolFavorites();
            Assert.Equal(1001, favourites.Data.Single().CatalogEntryId);

            TestApp.Tap(prices.OnBackButtonTapped);
            await TestApp.On<DetailMainPage, DetailMainPageModel>();
            // Row 1 is another grade of the same entry 1001. The favourite is stored per entry, so
            // this grade opens already marked: purple heart and a disabled bookmark command.
            page.FindByName<SfDataGrid>("dataGrid").TapRow(1);
            prices = await TestApp.On<EntryPriceDataPage, EntryPriceDataPageModel>();
            Assert.Equal("purpleHeart.png", prices.HeartIcon);
            Assert.False(prices.OnBookmarkTapped.CanExecute(null));
        }

        [Fact]
        public async Task V5_GuestGetsTheSignInPathBackToThisGrade()
        {
            var (page, _) = await OpenDetail(null);
            page.FindByName<SfDataGrid>("dataGrid").TapRow(3);
            var prices = await TestApp.On<EntryPriceDataPage, EntryPriceDataPageModel>();
            Assert.False(prices.IsLoggedIn);

            // A guest's sign-in tap leaves a deep link in Preferences under login-deeplink, naming
            // the price page model and a breadcrumb for this grade.
            TestApp.Tap(prices.OnSignInButtonTapped);
            await TestApp.Until(() => TestApp.Top is LoginPage);
            var link = JsonConvert.DeserializeObject<Deeplink>(Preferences.Get("login-deeplink", ""));
            // The key is removed so the stored link does not carry into a later app start.
            Preferences.Remove("login-deeplink");
            Assert.Equal(nameof(EntryPriceDataPageModel), link.DestinationPageModel);
            var crumb = JsonConvert.DeserializeObject<Breadcrumb>(link.InitData);
            // Row 3 is MS-63, so the crumb holds entry 1001, grade 63, no CAC flag, and is marked
            // as a root page.
            Assert.Equal((1001L, 63, false, true), (crumb.EntryId, crumb.ItemGrade.Value, crumb.ItemIsCac.Value, crumb.IsRootPage));
        }

        /// <summary>Starts the app (signed in, or as a guest) and opens entry 1001 from the dashboard as a series list does.</summary>
        private static async Task<(DetailMainPage, DetailMainPageModel)> OpenDetail(long? custId)
        {
            // With no customer stored the app opens on Login, so a guest first taps through it.
            TestApp.Start(custId);
            if (custId == null)
                TestApp.Tap(TestApp.Model<LoginPageModel>().OnGuestButtonTapped);
            var dashboard = await TestApp.Dashboard();
            // Startup alerts are cleared so each test counts only its own.
            PhonePlatform.Alerts.Clear();
            // The breadcrumb holds the whole path down to entry 1001 plus the date chips: 1001 for
            // 1909-S and 1002 for 1914-D.
            var breadcrumb = new Breadcrumb
            {
                CatalogId = 1, CatalogName = "US Coins", GroupId = 10, GroupName = "Small Cents", SeriesId = 100, SeriesName = "Lincoln Cents",
                ItemId = 1001, ItemName = "VDB Lincoln Cent", CoinDateList = new Dictionary<long, string> { [1001] = "1909-S", [1002] = "1914-D" },
            };
            await dashboard.CoreMethods.PushPageModel<DetailMainPageModel>(breadcrumb, true);
            var detail = await TestApp.On<DetailMainPage, DetailMainPageModel>();
            return ((DetailMainPage)TestApp.Top, detail);
        }

        /// <summary>
        /// A grid cell is a layout with exactly one label; Single throws if a cell has none or more
        /// than one.
        /// </summary>
        private static string Text(View cell) => ((Layout<View>)cell).Children.OfType<Label>().Single().Text;

        /// <summary>
        /// Returns the arrow image's file name; the cast throws if the image source is not a file
        /// source.
        /// </summary>
        private static string Icon(View cell) => ((FileImageSource)((Layout<View>)cell).Children.OfType<Image>().Single().Source).File;

        /// <summary>
        /// The series' ItemsSource must be a sequence of ChartDataPoint; only the Y values are
        /// compared.
        /// </summary>
        private static IEnumerable<double> Points(ChartSeries series) => ((IEnumerable<ChartDataPoint>)series.ItemsSource).Select(p => p.YValue);

        /// <summary>What a tap on the view does: runs its tap gesture's command with its parameter.</summary>
        private static void TapView(View view)
        {
            // Single requires the view to carry exactly one tap gesture.
            var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().Single();
            TestApp.Tap(tap.Command, tap.CommandParameter);
        }
    }
}
