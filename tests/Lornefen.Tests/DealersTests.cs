/*
 * Exercises the dealers tab: the paged list with sponsor rows mixed in, company search, and the
 * detail page's links. OpenDealers signs in as customer 102, opens the tab from the dashboard's
 * bottom bar and waits for the first page. TapView runs an item's tap command directly through
 * TestApp.Tap with its parameter, rather than raising the gesture. Outgoing links are checked in
 * Opened.Log, which the last test expects to hold only its own eight entries.
 */
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    public class DealersTests
    {
        [Fact]
        public async Task N7_DealersWithSponsorRows_LoadMore_TapOpensTheDealersDetails()
        {
            var dealers = await OpenDealers();
            var list = TestApp.Top.FindByName<SfListView>("listView");

            // The first page holds 25 ordinary dealers, with a sponsor row at index 4. Every row,
            // sponsors included, gets a realised view.
            Assert.Equal(25, dealers.Dealers.Count(d => !d.IsSponsor));
            Assert.Equal("Archer Rare Coins", dealers.Dealers[0].Company);
            Assert.True(dealers.Dealers[4].IsSponsor);
            Assert.Equal("Grading Service", dealers.Dealers[4].Company);
            Assert.Equal(dealers.Dealers.Count, list.ItemViews.Count);

            // LoadMore adds one more ordinary dealer, 25 to 26. The realised views are awaited
            // separately from the model's list.
            list.LoadMore();
            await TestApp.Until(() => dealers.Dealers.Count(d => !d.IsSponsor) == 26);
            Assert.Equal("Dealer Shop 23", dealers.Dealers.Last(d => !d.IsSponsor).Company);
            await TestApp.Until(() => list.ItemViews.Count == dealers.Dealers.Count);

            TapView(list.ItemViews[0]);
            var detail = await TestApp.On<DealersDetailPage, DealersDetailPageModel>();
            // The first row is dealer 701, whose HTML description is kept as is and counts as
            // company information.
            Assert.Equal(701L, detail.Dealer.Id);
            Assert.Equal("<p>Early copper and key date cents since 1990.</p>", detail.Dealer.CompanyDescription);
            Assert.True(detail.HasCompanyInformation);
        }

        [Fact]
        public async Task N8_CompanyNameSearchFindsTheDealer()
        {
            var dealers = await OpenDealers();
            TestApp.Tap(dealers.OnSearchTapped);
            var search = await TestApp.On<DealerSearchPage, DealerSearchPageModel>();

            // The second argument is the search text, and ResultsCount is the page's formatted
            // count.
            TestApp.Tap(search.PerformSearch, "Bayside");
            await TestApp.Until(() => search.ResultsCount == "1 results found");
            Assert.Equal(702L, search.SearchResults.Single().Id);
            Assert.Single(TestApp.Top.FindByName<SfListView>("listView").ItemViews);
        }

        [Fact]
        public async Task N9_DealerLinksGoToTheDevice_AndNoDescriptionIsHidden()
        {
            var dealers = await OpenDealers();
            TapView(TestApp.Top.FindByName<SfListView>("listView").ItemViews[0]);
            var detail = await TestApp.On<DealersDetailPage, DealersDetailPageModel>();

            var webLinks = TestApp.Descendants(TestApp.Top).OfType<Image>().Where(i => (i.Source as FileImageSource)?.File == "OpenWebIcon.png").ToList();
            Assert.Equal(2, webLinks.Count);
            Assert.All(webLinks, i => Assert.True(i.IsVisible && ((View)i.Parent).IsVisible));

            // Five social icons, then email, phone and map, give eight entries in tap order.
            foreach (var icon in new[] { "Facebook", "LinkedIn", "Insta", "Email", "Web" })
                TestApp.Tap(detail.OnSocialIconTapped, icon);
            TestApp.Tap(detail.OnEmailTapped);
            TestApp.Tap(detail.OnPhoneTapped);
            TestApp.Tap(detail.OnMapTapped);
            await TestApp.Until(() => Opened.Log.Count == 8);
            // Email entries end in a space because the Email stub puts the subject after a space
            // and none is set.
            Assert.Equal(new[]
            {
                "browser https://facebook.example/archer",
                "browser https://twitter.example/archer",
                "browser https://instagram.example/archer",
                "email sales@archer.example ",
                "browser https://archer.example",
                "email sales@archer.example ",
                "dialer 555-0301",
                "launcher geo:0,0?q=1+Mint+Street%2c+Denver%2c+CO+80204",
            }, Opened.Log);

            TestApp.Tap(detail.OnBackButtonTapped);
            await TestApp.On<DealersPage, DealersPageModel>();
            // Dealer 703 has no description, so its detail page must hide the web view's
            // container.
            TapView(TestApp.Top.FindByName<SfListView>("listView").ItemViews.First(v => ((DataAccess.Models.Dealer)v.BindingContext).Id == 703));
            await TestApp.Until(() => TestApp.Top is DealersDetailPage && TestApp.Model<DealersDetailPageModel>().Dealer.Id == 703);
            Assert.False(TestApp.Model<DealersDetailPageModel>().HasCompanyInformation);
            // The pattern also fails when the parent is not a View at all, so this passes for any
            // parent that is not a visible View.
            Assert.False(TestApp.Top.FindByName<WebView>("MyWebView").Parent is View { IsVisible: true });
        }

        /// <summary>Starts the app signed in, taps the dealers tab and waits for the first page.</summary>
        static async Task<DealersPageModel> OpenDealers()
        {
            TestApp.Start(102);
            var dashboard = await TestApp.Dashboard();
            TestApp.Tap(dashboard.BottomNavButtonTapped, "dealers");
            var dealers = await TestApp.On<DealersPage, DealersPageModel>();
            // Loaded means at least one row and no longer busy.
            await TestApp.Until(() => dealers.Dealers.Count > 0 && !dealers.IsBusy);
            return dealers;
        }

        /// <summary>A tap on a realised item view: runs its tap gesture's command with its parameter.</summary>
        static void TapView(Element view)
        {
            var tap = TestApp.Descendants(view).OfType<View>().SelectMany(v => v.GestureRecognizers).OfType<TapGestureRecognizer>().First();
            TestApp.Tap(tap.Command, tap.CommandParameter);
        }
    }
}
