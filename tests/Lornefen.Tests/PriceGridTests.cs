/*
 * Tests the price grid of series 100. The grid is opened through OpenGrid, which starts the app as
 * a customer, clears alerts left over from the dashboard load, pushes PriceGridPageModel with a
 * Breadcrumb, and waits for PriceForSeriesCollection to be set and IsBusy to clear. Cells are read
 * back from SfDataGrid's realised HeaderCells and RowCells. Row maps header text to cell text, and
 * Arrow finds the trend image in one cell. Customer 101 has no subscription. Subscriber registers
 * a fresh customer and grants it the "Lornefen" subscription on the API server, so that price data
 * comes back.
 */
using DataAccess.Models;
using Lornefen.Models;
using StubPlatform;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    public class PriceGridTests
    {
        [Fact]
        public async Task V6_UnpaidBetaTesterGetsTheSubscriptionNoticeAndNoPrices()
        {
            // alice (101) is the seed's beta tester, unpaid; the test only reads.
            var (page, model) = await OpenGrid(101);
            // The test waits for the first alert, then pauses 200 ms so that any second alert
            // would already be logged before the single-notice assertion.
            await TestApp.Until(() => PhonePlatform.Alerts.Count > 0);
            await Task.Delay(200);

            // No wholesale: the radios turn to CPG, which the customer lacks too, so one notice and no prices.
            Assert.Equal(new[] { "An active subscription is required for access to retail price data" }, PhonePlatform.Alerts.Select(a => a.Message));
            // With no wholesale access, the model switches the radios to CPG.
            Assert.True(page.FindByName<RadioButton>("_cpg_radio").IsChecked);
            // IsGrey is false here, whereas the subscriber tests below start with IsGrey true.
            Assert.False(model.IsGrey);
            var grid = Grid(page);
            // Only the Description header is present, so no grade columns are shown without
            // prices.
            Assert.Equal(new[] { "Description" }, grid.HeaderCells.Select(Text));
            // The four series entries still appear as rows, just without prices.
            Assert.Equal(4, grid.RowCells.Count);
        }

        [Fact]
        public async Task V6_WithWholesaleTheGreyGridShowsTheServersPricesPerGradeWithArrows_AndHidesEmptyGrades()
        {
            var (page, model) = await OpenGrid(await Subscriber());

            Assert.Empty(PhonePlatform.Alerts);
            Assert.True(model.IsGrey);
            Assert.Equal("Lincoln Cents", model.PageTitle);
            var grid = Grid(page);
            // Only grades that have a price appear as columns. Their headers are the grade
            // numbers, in ascending order.
            Assert.Equal(new[] { "Description", "4", "12", "40", "63", "65" }, grid.HeaderCells.Select(Text));
            Assert.Equal(new[] { "Lincoln Wheat Cents, 1909-1958", "1909-S VDB Lincoln Cent", "1914-D Lincoln Cent", "1955 Doubled Die Obverse Lincoln Cent" },
                Enumerable.Range(0, 4).Select(r => Row(grid, r)["Description"]));
            var vdb = Row(grid, 1);
            // Each tuple pairs the price with the arrow's file. Grade 4 has an image with no file,
            // so Arrow yields null.
            Assert.Equal(("$610.00", null), (vdb["4"], Arrow(grid, 1, "4")));
            Assert.Equal(("$1050.00", "UpGreen.png"), (vdb["40"], Arrow(grid, 1, "40")));
            Assert.Equal(("$2850.00", "redDown.png"), (vdb["65"], Arrow(grid, 1, "65")));
            // Row 3 has no label text in the grade 4 column, so Text returns null.
            Assert.Null(Row(grid, 3)["4"]);
        }

        [Fact]
        public async Task V6_CpgAndCacSwitchTheRows_AndASearchNarrowsByNameUntilCleared()
        {
            var (page, model) = await OpenGrid(await Subscriber());
            var grid = Grid(page);

            // Checking the CPG radio triggers a reload. The wait also requires row 1's grade 4
            // price to change to the CPG value, so it does not stop on the old data.
            page.FindByName<RadioButton>("_cpg_radio").IsChecked = true;
            await TestApp.Until(() => !model.IsGrey && !model.IsBusy && Row(grid, 1)["4"] == "$750.00");
            Assert.Equal("UpGreen.png", Arrow(grid, 1, "4"));

            // The CAC filter narrows the columns to grades 63 and 65; the three headers include
            // Description.
            page.FindByName<CheckBox>("_cac_switch").IsChecked = true;
            await TestApp.Until(() => model.IsCac && !model.IsBusy && grid.HeaderCells.Count == 3);
            Assert.Equal(new[] { "Description", "63", "65" }, grid.HeaderCells.Select(Text));
            Assert.Equal(("$2100.00", "$4000.00"), (Row(grid, 1)["63"], Row(grid, 1)["65"]));

            var search = page.FindByName<SearchBar>("_search_bar");
            search.Text = "VDB";
            ((ISearchBarController)search).OnSearchButtonPressed();
            await TestApp.Until(() => grid.RowCells.Count == 1);
            Assert.Equal("1909-S VDB Lincoln Cent", Row(grid, 0)["Description"]);

            // Clearing the text restores all four rows without pressing the search key again.
            search.Text = "";
            await TestApp.Until(() => grid.RowCells.Count == 4);
            Assert.Empty(PhonePlatform.Alerts);
        }

        [Fact]
        public async Task V6_OnResumeOnlyTheShownGridReloads_AGridLeftEarlierIsLeftAlone()
        {
            // The first grid is kept as "left" and its search is set to VDB.
            var (page, left) = await OpenGrid(await Subscriber());
            var search = page.FindByName<SearchBar>("_search_bar");
            search.Text = "VDB";
            ((ISearchBarController)search).OnSearchButtonPressed();
            await TestApp.Until(() => left.SearchText == "VDB" && !left.IsBusy);
            // The test goes back to the dashboard and opens a second grid without restarting the
            // app, so both page models exist at once.
            TestApp.Tap(left.OnBackButtonTapped);
            var shown = await OpenGrid(await TestApp.On<DashboardPage, DashboardPageModel>());
            // The collection reference is captured so that a reload can be detected as a new
            // instance.
            var prices = shown.PriceCollection;

            // A resume should reload only the grid that is on top.
            Application.Current.SendResume();
            await TestApp.Until(() => shown.PriceCollection != prices && !shown.IsBusy);
            // The pause gives the left model time to react, if it were going to, before its search
            // text is checked.
            await Task.Delay(200);

            // The left grid's model would clear its search as the first step of a reload.
            Assert.Equal("VDB", left.SearchText);
        }

        [Fact]
        public async Task V6_EveryGradeColumnShowsItsOwnGradeUnderItsNumber()
        {
            var (page, _) = await OpenGrid(101);
            // There are 71 columns: column 0 plus one per grade from 1 to 70.
            var columns = Grid(page).Columns.Cast<GridTemplateColumn>().ToList();
            // The entry's GradeItems carry the values "v0" to "v70", so a cell bound to it in
            // column k should show "v" plus k.
            var entry = new PriceForSeries { EntryName = "entry", GradeItems = Enumerable.Range(0, 71).Select(g => new GradeItem { Value = "v" + g }).ToList() };

            Assert.Equal(71, columns.Count);
            // Column 0 is skipped; it is the Description column.
            for (var k = 1; k <= 70; k++)
            {
                // The templates are built fresh through CreateContent, so the check does not
                // depend on which columns the grid currently shows.
                var header = (View)columns[k].HeaderTemplate.CreateContent();
                var cell = (View)columns[k].CellTemplate.CreateContent();
                cell.BindingContext = entry;
                Assert.Equal((k.ToString(), "v" + k), (Text(header), Text(cell)));
            }
        }

        /// <summary>A fresh customer with the subscription that grants wholesale (and retail) prices of catalogs 1 and 2.</summary>
        static async Task<long> Subscriber()
        {
            var (id, _) = await TestApi.RegisterCustomer();
            TestApi.Server.GrantSubscription(id, "Lornefen");
            return id;
        }

        /// <summary>Opens series 100's price grid as SeriesResults' price-grid button does, and waits until it has loaded.</summary>
        static async Task<(PriceGridPage, PriceGridPageModel)> OpenGrid(long custId)
        {
            TestApp.Start(custId);
            var dashboard = await TestApp.Dashboard();
            // The dashboard's own alerts are cleared, so the tests count only the grid's alerts.
            PhonePlatform.Alerts.Clear();
            var model = await OpenGrid(dashboard);
            return ((PriceGridPage)TestApp.Top, model);
        }

        /// <summary>Opens series 100's price grid from the shown dashboard and waits until it has loaded.</summary>
        static async Task<PriceGridPageModel> OpenGrid(DashboardPageModel dashboard)
        {
            // The Breadcrumb gives catalog 1, group 10 and series 100, which is what the grid
            // loads and titles.
            await dashboard.CoreMethods.PushPageModel<PriceGridPageModel>(new Breadcrumb { CatalogId = 1, GroupId = 10, SeriesId = 100, SeriesName = "Lincoln Cents" });
            var model = await TestApp.On<PriceGridPage, PriceGridPageModel>();
            // The model is ready once PriceForSeriesCollection is set and IsBusy has cleared.
            await TestApp.Until(() => model.PriceForSeriesCollection != null && !model.IsBusy);
            return model;
        }

        static SfDataGrid Grid(Page page) => page.FindByName<SfDataGrid>("_pricing_grid");

        /// <summary>The shown row: cell text by header text.</summary>
        static Dictionary<string, string> Row(SfDataGrid grid, int row) =>
            grid.HeaderCells.Select((header, i) => (Text(header), Text(grid.RowCells[row][i]))).ToDictionary(c => c.Item1, c => c.Item2);

        static string Arrow(SfDataGrid grid, int row, string header)
        {
            // The column is found by matching header text; the cell must then contain exactly one
            // Image.
            var cell = grid.RowCells[row][grid.HeaderCells.Select(Text).ToList().IndexOf(header)];
            // The result is the image's file name, or null when the source is not a
            // FileImageSource.
            return (TestApp.Descendants(cell).OfType<Image>().Single().Source as FileImageSource)?.File;
        }

        /// <summary>
        /// This takes the first label with non-empty text among the view and its descendants, or
        /// null when there is none.
        /// </summary>
        static string Text(View view) => TestApp.Descendants(view).OfType<Label>().Select(l => l.Text).FirstOrDefault(t => !string.IsNullOrEmpty(t));
    }
}
