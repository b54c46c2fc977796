/*
 * Drives the news and events tabs of the running app as a user would, signed in as customer 102
 * through OpenTab. Each test waits on page-model state with TestApp.Until, then acts by running a
 * bound command or the tap gesture of a realised list row. Assertions check the model collections
 * and the SfListView's realised ItemViews, so a model change that the list does not show still
 * fails. Outgoing actions such as browser, share, dialer, map and email are read from Opened.Log,
 * and alerts from PhonePlatform.Alerts. TestApp.Start clears both, so each test sees only its own
 * entries.
 */
using StubPlatform;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    public class NewsEventsTests
    {
        [Fact]
        public async Task N1_NewsFeedHasSponsorRows_LoadMoreAppendsTheNextPage_SponsorOpensTheBrowser()
        {
            var news = await OpenTab<NewsPage, NewsPageModel>("news");
            // Waiting for IsBusy to clear as well as for a non-empty list makes sure the first
            // page has finished loading, not just started filling.
            await TestApp.Until(() => news.NewsItems.Count > 0 && !news.IsBusy);
            var list = TestApp.Top.FindByName<SfListView>("listView");

            // Sponsor rows are mixed in with the news, so counting only rows that are not sponsors
            // isolates the 25 items of the first page.
            Assert.Equal(25, news.NewsItems.Count(b => !b.IsSponsor));
            Assert.Equal("Silver certificates in demand", news.NewsItems[0].PostTitle);
            // Each row maps to its index if it is a sponsor, else to -1. The first two sponsor
            // rows therefore sit at indexes 4 and 8, after four news rows and then three more.
            Assert.Equal(new[] { 4, 8 }, news.NewsItems.Select((b, i) => b.IsSponsor ? i : -1).Where(i => i >= 0).Take(2));
            Assert.Equal("Grading Service", news.NewsItems[4].PostTitle);
            // Every item in the model must have a realised view, or the taps below would miss
            // rows.
            Assert.Equal(news.NewsItems.Count, list.ItemViews.Count);

            // LoadMore asks for the next page; one more news row (26 in total) shows the page was
            // appended rather than replacing the list.
            list.LoadMore();
            await TestApp.Until(() => news.NewsItems.Count(b => !b.IsSponsor) == 26);
            Assert.Equal("Market brief 23", news.NewsItems.Last(b => !b.IsSponsor).PostTitle);
            // The views catch up with the model separately from the model itself, so this is a
            // second wait.
            await TestApp.Until(() => list.ItemViews.Count == news.NewsItems.Count);

            // Index 4 is the sponsor row checked above. Tapping it should log a browser open while
            // NewsPage stays on top, so there is no navigation.
            TapView(list.ItemViews[4]);
            await TestApp.Until(() => Opened.Log.Contains("browser https://grading.example"));
            Assert.IsType<NewsPage>(TestApp.Top);
        }

        [Fact]
        public async Task N2_AKeywordNarrowsTheNews()
        {
            var news = await OpenTab<NewsPage, NewsPageModel>("news");
            // TestApp.Tap runs the command only when CanExecute allows it, as a real tap would.
            TestApp.Tap(news.OnSearchTapped);
            var search = await TestApp.On<NewsSearchPage, NewsSearchPageModel>();

            TestApp.Tap(search.PerformSearch, "Morgan");
            // ResultsCount is a formatted string, so one match reads "1 results found".
            await TestApp.Until(() => search.ResultsCount == "1 results found");
            Assert.Equal("Morgan dollars hold steady", search.SearchResults.Single().PostTitle);
            var result = TestApp.Top.FindByName<SfListView>("listView").ItemViews.Single();
            // The chips under the result card show its categories; here the single chip is
            // "Coins".
            Assert.Equal(new[] { "Coins" }, TestApp.Descendants(result).OfType<Syncfusion.XForms.Buttons.SfChip>().Select(c => c.Text));
        }

        [Fact]
        public async Task N3_ArticleShowsTheServersContent_AndShareHandsOnItsLink()
        {
            var news = await OpenTab<NewsPage, NewsPageModel>("news");
            await TestApp.Until(() => news.NewsItems.Count > 0 && !news.IsBusy);
            // Row 0 is the first article checked in N1, so its detail page has known content.
            TapView(TestApp.Top.FindByName<SfListView>("listView").ItemViews[0]);

            await TestApp.Until(() => TestApp.Top is NewItemPage);
            var article = TestApp.Model<NewItemPageModel>();
            // The publish date is filled in only after the article detail loads from the server,
            // so the test waits on it together with IsBusy.
            await TestApp.Until(() => article.NewsItem.PostDateToPublishDisplay != null && !article.IsBusy);
            Assert.Equal("June 10, 2024", article.NewsItem.PostDateToPublishDisplay);
            // The article body reaches the WebView as an HtmlWebViewSource, so its Html holds the
            // server's markup.
            var body = (HtmlWebViewSource)TestApp.Top.FindByName<WebView>("MyWebView").Source;
            Assert.Contains("<p>Small size silver certificates drew strong bids at the June shows.</p>", body.Html);

            // Share logs a single entry made of the article title followed by its link.
            TestApp.Tap(article.OnShareTapped);
            await TestApp.Until(() => Opened.Log.Count > 0);
            Assert.Equal("share Silver certificates in demand https://www.lornefen.example/news/story/503", Opened.Log.Single());
        }

        [Fact]
        public async Task N4_EventsHaveSponsorRows_AndLoadMoreAppendsTheNextPage()
        {
            var events = await OpenTab<EventsPage, EventsPageModel>("events");
            // Events wait only on a non-empty list before counting, unlike news.
            await TestApp.Until(() => events.Events.Count > 0);
            var list = TestApp.Top.FindByName<SfListView>("listView");

            Assert.Equal(25, events.Events.Count(e => !e.IsSponsor));
            Assert.Equal("Denver Coin Expo", events.Events[0].EventName);
            // Event sponsor rows use the same position as news, at index 4.
            Assert.True(events.Events[4].IsSponsor);
            Assert.Equal("Grading Service", events.Events[4].EventName);
            Assert.Equal(events.Events.Count, list.ItemViews.Count);

            list.LoadMore();
            // LoadMore adds one more non-sponsor event, bringing the count to 26.
            await TestApp.Until(() => events.Events.Count(e => !e.IsSponsor) == 26);
            Assert.Equal("Coin club meeting 23", events.Events.Last(e => !e.IsSponsor).EventName);
            await TestApp.Until(() => list.ItemViews.Count == events.Events.Count);
        }

        [Fact]
        public async Task N5_EventSearchFindsTheMatchingEvents()
        {
            var events = await OpenTab<EventsPage, EventsPageModel>("events");
            TestApp.Tap(events.OnSearchTapped);
            var search = await TestApp.On<EventSearchPage, EventSearchPageModel>();

            // The keyword travels as the command parameter.
            TestApp.Tap(search.PerformSearch, "Auction");
            await TestApp.Until(() => search.ResultsCount == "1 results found");
            Assert.Equal("Summer Paper Money Auction", search.SearchResults.Single().EventName);
        }

        [Fact]
        public async Task N6_EventDetailSendsPhoneMapEmailAndWebToTheDevice()
        {
            var events = await OpenTab<EventsPage, EventsPageModel>("events");
            await TestApp.Until(() => events.Events.Count > 0 && !events.IsBusy);
            // Row 0 is the first event checked in N4.
            TapView(TestApp.Top.FindByName<SfListView>("listView").ItemViews[0]);

            var detail = await TestApp.On<EventDetailPage, EventDetailPageModel>();
            Assert.Equal("Denver Coin Expo", detail.Event.EventName);
            // HasEventInfo guards the HTML description shown below.
            Assert.True(detail.HasEventInfo);
            Assert.Contains("Three days of dealers", ((HtmlWebViewSource)TestApp.Top.FindByName<WebView>("MyWebView").Source).Html);

            // Each of these four taps adds one entry to Opened.Log, and the test waits until all
            // four are there.
            TestApp.Tap(detail.OnPhoneTapped);
            TestApp.Tap(detail.OnMapTapped);
            TestApp.Tap(detail.OnEmailTapped);
            TestApp.Tap(detail.OnSocialIconTapped, "Web");
            await TestApp.Until(() => Opened.Log.Count == 4);
            // The entries are expected in tap order. The map query carries the event address
            // URL-encoded.
            Assert.Equal(new[]
            {
                "dialer 555-0201",
                "launcher geo:0,0?q=Expo+Hall%2c+Denver%2c+CO",
                "email info@denverexpo.example ",
                "browser https://denverexpo.example",
            }, Opened.Log);
        }

        [Fact]
        public async Task N6_AnEventWithoutAPhoneNumberAlertsInsteadOfDialling()
        {
            var events = await OpenTab<EventsPage, EventsPageModel>("events");
            await TestApp.Until(() => events.Events.Count > 0 && !events.IsBusy);
            // The row is picked by its bound event name, not by index, because this event has no
            // phone number.
            TapView(TestApp.Top.FindByName<SfListView>("listView").ItemViews.First(v => ((DataAccess.Models.Event)v.BindingContext).EventName == "Coin club meeting 1"));

            var detail = await TestApp.On<EventDetailPage, EventDetailPageModel>();
            TestApp.Tap(detail.OnPhoneTapped);
            // Without a number, the phone tap raises an alert, and the empty Opened.Log shows that
            // no dialer was opened.
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 1);
            Assert.Equal("No phone number is available for this event.", PhonePlatform.Alerts[0].Message);
            Assert.Empty(Opened.Log);
        }

        /// <summary>Starts the app signed in and taps a bottom-navigation tab on the dashboard.</summary>
        static async Task<TModel> OpenTab<TPage, TModel>(string tab) where TPage : Page where TModel : class
        {
            // This signs in customer 102 and counts as a later start, not the app's first launch.
            TestApp.Start(102);
            var dashboard = await TestApp.Dashboard();
            // The tab name is the command parameter of the dashboard's bottom navigation.
            TestApp.Tap(dashboard.BottomNavButtonTapped, tab);
            return await TestApp.On<TPage, TModel>();
        }

        /// <summary>A tap on a realised item view: runs its tap gesture's command with its parameter.</summary>
        static void TapView(Element view)
        {
            // Views are searched depth-first from the row itself, so the first tap recognizer
            // found is the outermost one.
            var tap = TestApp.Descendants(view).OfType<View>().SelectMany(v => v.GestureRecognizers).OfType<TapGestureRecognizer>().First();
            TestApp.Tap(tap.Command, tap.CommandParameter);
        }
    }
}
