/*
 * Covers keyword search, search history and photo search from the dashboard. OpenSearch and
 * OpenCamera start the app as a customer and open the page through the dashboard's commands. Type
 * sets the search box text and fires its search key. Expected keyword hits come from calling
 * ValuesProcessor.Search directly against the same API server, so the UI is compared with the
 * server's own hit order rather than with fixed ids. Photo capture is fed by setting the
 * environment variable named by CrossMedia.PhotoSetting to a seed image path; each photo test
 * clears it in finally. History and recently-viewed entries are checked through App.Database and
 * GetCustomerRecentlyViewed after a result opens.
 */
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Lornefen.Models;
using Plugin.Media;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    public class SearchTests
    {
        [Fact]
        public async Task S1_KeywordShowsTheServersMatchesWithOneChipPerCatalog_AndAChipFilters()
        {
            var (page, search) = await OpenSearch(102);
            // The expected ids, in the server's order, are what the list must show.
            var expected = (await new ValuesProcessor(new ApiService()).Search("cent")).hits.Select(h => h.document.Id).ToList();

            Type(page, "cent");
            // The test waits until the count text matches the server's hit count and the search
            // has finished.
            await TestApp.Until(() => search.ResultsCount == $"{expected.Count} results found" && !search.IsBusy);
            Assert.Equal(expected, search.SearchResults.Select(r => r.EntryId));
            var results = page.FindByName<SfListView>("listView");
            Assert.Equal(expected.Count, results.ItemViews.Count);

            // The chip list is the page's other SfListView, not the results list.
            var chipList = TestApp.Descendants(page).OfType<SfListView>().Single(l => l != results);
            // Each chip carries a catalog name and its number of hits.
            Assert.Equal(new[] { ("United States Coins", 6), ("World Coins", 2) },
                chipList.ItemViews.Select(v => (SearchResultCategory)v.BindingContext).Select(c => (c.Name, c.Count)));
            // Tapping the second chip keeps only the World Coins entries. Tapping it again
            // restores the full result list.
            TapOn(chipList.ItemViews[1]);
            Assert.Equal(new long[] { 2000, 2001 }, search.SearchResults.Select(r => r.EntryId));
            Assert.Equal(2, results.ItemViews.Count);
            TapOn(chipList.ItemViews[1]);
            Assert.Equal(expected, search.SearchResults.Select(r => r.EntryId));

            // A one-letter keyword clears the results. The 600 ms pause lets any pending search
            // finish before the empty checks.
            Type(page, "c");
            await Task.Delay(600);
            Assert.Empty(search.SearchResults);
            Assert.Empty(search.ResultsCount);
            Assert.False(search.IsBusy);
        }

        [Fact]
        public async Task S2_AnOpenedResultIsInTheHistoryOnTheNextVisit_UnderItsDate()
        {
            // A fresh customer starts with empty local history.
            var customer = await TestApi.RegisterCustomer();
            var (page, search) = await OpenSearch(customer.Id);
            await OpenResult(page, search, "1893-S Morgan Dollar");
            // The test waits until the opened entry is saved locally for this customer before
            // reopening search.
            await TestApp.Until(() => App.Database.GetItems(1100, customer.Id).Result.Any());

            (page, search) = await OpenSearch(customer.Id);
            // With no keyword typed, the list shows the saved history.
            var history = page.FindByName<SfListView>("listView");
            await TestApp.Until(() => history.ItemViews.Count == 1);
            var item = search.SearchResults.Single();
            Assert.Equal(1100, item.EntryId);
            // IsFirstInList makes the date label visible on the first row of each date.
            Assert.True(item.IsFirstInList);
            var date = TestApp.Descendants(history.ItemViews.Single()).OfType<Label>().First();
            Assert.True(date.IsVisible);
            // The date label shows today in local time, formatted as MM/dd/yyyy.
            Assert.Equal(DateTime.Now.ToString("MM/dd/yyyy"), date.Text);
        }

        [Fact]
        public async Task S3_OpeningAResultSavesHistory_LogsRecentlyViewed_AndOpensEntryDetail()
        {
            var customer = await TestApi.RegisterCustomer();
            var (page, search) = await OpenSearch(customer.Id);
            var pushed = await OpenResult(page, search, "1889-CC Morgan Dollar");

            // The saved row keeps the keyword that found the entry and the entry's series, 110.
            var saved = Assert.Single(await App.Database.GetItems(1101, customer.Id));
            Assert.Equal("morgan", saved.SearchKeyword);
            Assert.Equal(110, saved.SeriedId);
            var recent = await new ValuesProcessor(new ApiService()).GetCustomerRecentlyViewed();
            // The most recently viewed entry comes first in the server's list.
            Assert.Equal(1101, recent.Data.First().CatalogEntryId);
            Assert.True(pushed);
        }

        [Fact]
        public async Task S4_APhotoOfACoinFindsTheEntriesWithThatImage_AndOneOpens()
        {
            var customer = await TestApi.RegisterCustomer();
            var (page, camera) = await OpenCamera(customer.Id);

            await TakeAndAccept(page, camera, "morgan.png");
            Assert.Equal(new long[] { 1100, 1101 }, camera.ImageSearchResults.Select(r => r.Id));
            Assert.Equal("United States Coins", Assert.Single(camera.FilterCategories).Name);
            // The results list is identified by its ItemsSource, which is the model's
            // ImageSearchResults itself.
            var results = TestApp.Descendants(page).OfType<SfListView>().Single(l => l.ItemsSource == camera.ImageSearchResults);
            Assert.Equal(2, results.ItemViews.Count);

            Assert.True(await OpensDetail(results.ItemViews[0]));
            var recent = await new ValuesProcessor(new ApiService()).GetCustomerRecentlyViewed();
            Assert.Equal(1100, recent.Data.First().CatalogEntryId);
        }

        [Fact]
        public async Task S4_APhotoOfANoteSearchesNotes()
        {
            var (page, camera) = await OpenCamera(102);
            // Checking the Note radio turns IsCoinSearch off, so the photo searches notes.
            TestApp.Descendants(page).OfType<RadioButton>().Single(b => (string)b.Content == "Note").IsChecked = true;
            Assert.False(camera.IsCoinSearch);

            await TakeAndAccept(page, camera, "note.png");
            Assert.Equal(12000, Assert.Single(camera.ImageSearchResults).Id);
            Assert.Equal("Paper Money", Assert.Single(camera.FilterCategories).Name);
        }

        [Fact]
        public async Task S4_ACancelledCaptureOrPhotoSearchesNothing()
        {
            var (page, camera) = await OpenCamera(102);
            // With no photo setting, capture yields nothing: no preview and no image data.
            Click(page, "TAKE PHOTO");
            await Task.Delay(300);
            Assert.False(camera.ShowTakePhoto);
            Assert.Null(camera.ImageData);

            try
            {
                Environment.SetEnvironmentVariable(CrossMedia.PhotoSetting, Photo("morgan.png"));
                Click(page, "TAKE PHOTO");
                await TestApp.Until(() => camera.ShowTakePhoto);
                // CANCEL hides the preview. After 600 ms, no results or count should have
                // appeared.
                Click(page, "CANCEL");
                Assert.False(camera.ShowTakePhoto);
                await Task.Delay(600);
                Assert.Null(camera.ImageSearchResults);
                Assert.True(string.IsNullOrEmpty(camera.ResultsCount));
            }
            finally
            {
                // This is cleared even on failure, so later tests capture nothing by default.
                Environment.SetEnvironmentVariable(CrossMedia.PhotoSetting, null);
            }
        }

        static async Task<(Page, SearchPageModel)> OpenSearch(long custId)
        {
            TestApp.Start(custId);
            TestApp.Tap((await TestApp.Dashboard()).OnSearchTapped);
            var model = await TestApp.On<SearchPage, SearchPageModel>();
            return (TestApp.Top, model);
        }

        static async Task<(Page, CameraPageModel)> OpenCamera(long custId)
        {
            TestApp.Start(custId);
            TestApp.Tap((await TestApp.Dashboard()).OnCameraTapped);
            var model = await TestApp.On<CameraPage, CameraPageModel>();
            return (TestApp.Top, model);
        }

        /// <summary>Types into the search box and presses its search key.</summary>
        static void Type(Page page, string text)
        {
            var box = page.FindByName<SearchBar>("searchBar");
            box.Text = text;
            ((ISearchBarController)box).OnSearchButtonPressed();
        }

        /// <summary>Searches "morgan" and taps the result with this title; true once entry detail is on top.</summary>
        static async Task<bool> OpenResult(Page page, SearchPageModel search, string title)
        {
            Type(page, "morgan");
            // The null-conditional guards SearchResults, which may be null before the first
            // search. "morgan" returns two hits.
            await TestApp.Until(() => search.SearchResults?.Count == 2 && !search.IsBusy);
            // The card is chosen by the DisplayTitle of its bound SearchResult.
            var card = page.FindByName<SfListView>("listView").ItemViews.Single(v => ((SearchResult)v.BindingContext).DisplayTitle == title);
            return await OpensDetail(card);
        }

        static async Task TakeAndAccept(Page page, CameraPageModel camera, string photo)
        {
            try
            {
                Environment.SetEnvironmentVariable(CrossMedia.PhotoSetting, Photo(photo));
                Click(page, "TAKE PHOTO");
                await TestApp.Until(() => camera.ShowTakePhoto);
                // The captured bytes must equal the seed file's bytes exactly.
                Assert.Equal(File.ReadAllBytes(Photo(photo)), camera.ImageData);
                Click(page, "ACCEPT");
                await TestApp.Until(() => !string.IsNullOrEmpty(camera.ResultsCount) && !camera.IsBusy);
                // After a search, the capture button offers a new photo.
                Assert.Equal("NEW PHOTO", camera.TakePhotoText);
            }
            finally
            {
                Environment.SetEnvironmentVariable(CrossMedia.PhotoSetting, null);
            }
        }

        /// <summary>
        /// Seed images are read from the "seed" folder in the test output directory.
        /// </summary>
        static string Photo(string name) => Path.Combine(AppContext.BaseDirectory, "seed", name);

        /// <summary>
        /// Single fails unless exactly one button has this text.
        /// </summary>
        static void Click(Page page, string text) => TestApp.Descendants(page).OfType<Button>().Single(b => b.Text == text).SendClicked();

        /// <summary>A tap on a realised item: runs the first tap recognizer's command with its parameter.</summary>
        static void TapOn(View view)
        {
            // Views are searched depth-first from the card, so the outermost tap recognizer is
            // used.
            var tap = TestApp.Descendants(view).OfType<View>().SelectMany(v => v.GestureRecognizers).OfType<TapGestureRecognizer>().First();
            TestApp.Tap(tap.Command, tap.CommandParameter);
        }

        /// <summary>Taps a result card; true once entry detail is on top.</summary>
        static async Task<bool> OpensDetail(View card)
        {
            TapOn(card);
            // The method returns only once DetailMainPage is on top; otherwise Until times out.
            await TestApp.Until(() => TestApp.Top is DetailMainPage);
            return true;
        }
    }
}
