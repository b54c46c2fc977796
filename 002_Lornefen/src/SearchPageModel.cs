/*
 * Drives a search screen: typed text goes to OnSearch, which cancels earlier pending searches and
 * starts a 250 ms one-shot timer, and TimerTask then queries the values processor on the main
 * thread and fills the bound result, count and category-filter properties. The unfiltered hits are
 * kept in allSearchResults, so OnFilterCategoriesTapped can narrow them to one catalog and restore
 * them on a second tap. When the view appears, the list is reset and filled with the customer's
 * search history, with each entry fetched again by id and grouped by local day. Tapping an entry
 * records it in the local history and remotely as recently viewed, then opens the detail page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Microsoft.AppCenter.Crashes;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen;

/// <summary>
/// Every bound property setter here raises a change notification only when the stored value
/// differs, and the search flow writes these properties on the main thread.
/// </summary>
public class SearchPageModel : BasePageModel
{
    IValuesProcessor _valuesProcessor;
    private Timer timer = null;
    private string searchText;
    private long _custId;
    /// <summary>
    /// Full hit list of the latest completed search, kept so a category filter can be undone
    /// without querying again; null when the response had no hits list.
    /// </summary>
    private List<SearchResult> allSearchResults;
    private ObservableCollection<SearchResult> _searchResults;
    private bool _hasNoResults;
    private List<SearchResultCategory> _filterCategories;
    private string _resultsCount;

    public SearchPageModel(IValuesProcessor valuesProcessor)
    {
        _valuesProcessor = valuesProcessor;
    }

    /// <summary>
    /// Customer id loaded when the view appears; OnEntryItemTapped tests this field, while database
    /// calls use CustId, and both read the same preference key.
    /// </summary>
    long custId = 0;
    public long CustId
    {
        get => _custId;
        private set
        {
            if (_custId == value)
                return;
            _custId = value;
            OnPropertyChanged(nameof(CustId));
        }
    }

    public ObservableCollection<SearchResult> SearchResults
    {
        get => _searchResults;
        private set
        {
            // ObservableCollection does not override Equals, so this is a reference check:
            // assigning any new collection, even an empty one, raises the notification.
            if (Equals(_searchResults, value))
                return;
            _searchResults = value;
            OnPropertyChanged(nameof(SearchResults));
        }
    }

    public bool HasNoResults
    {
        get => _hasNoResults;
        private set
        {
            if (_hasNoResults == value)
                return;
            _hasNoResults = value;
            OnPropertyChanged(nameof(HasNoResults));
        }
    }

    public List<SearchResultCategory> FilterCategories
    {
        get => _filterCategories;
        private set
        {
            if (Equals(_filterCategories, value))
                return;
            _filterCategories = value;
            OnPropertyChanged(nameof(OnFilterCategoriesTapped));
            OnPropertyChanged(nameof(FilterCategories));
        }
    }

    public string ResultsCount
    {
        get => _resultsCount;
        private set
        {
            if (string.Equals(_resultsCount, value, StringComparison.Ordinal))
                return;
            _resultsCount = value;
            OnPropertyChanged(nameof(ResultsCount));
        }
    }

    public string SearchText
    {
        get => searchText;
        set
        {
            if (string.Equals(searchText, value, StringComparison.Ordinal))
                return;
            searchText = value;
            OnPropertyChanged(nameof(OnFilterCategoriesTapped));
            OnPropertyChanged(nameof(SearchText));
        }
    }

    /// <summary>
    /// Each read creates a new command that passes the bound query string straight to OnSearch.
    /// </summary>
    public ICommand PerformSearch => new Command<string>((query) =>
    {
        OnSearch(query);
    });

    public void OnSearch(string query)
    {
        // Writes the backing field, not the property, so no SearchText change is raised here;
        // TimerTask later reads this value through the property.
        searchText = query;
        ResultsCount = string.Empty;

        // Every earlier pending search is cancelled, also when the query is cleared, so at most
        // one live token exists and a slower earlier response cannot overwrite newer results or
        // refill a cleared list.
        while (timerStates.Count > 0)
            timerStates.Dequeue().CancellationToken.Cancel();

        // Whitespace or one-character queries clear the list and stop the pending timer instead of
        // searching, so "a" empties the results while "ab" schedules a search.
        if (string.IsNullOrWhiteSpace(query) || query.Length < 2)
        {
            SearchResults = new ObservableCollection<SearchResult>();
            HasNoResults = false;
            timer?.Dispose();
        }
        else
        {
            timer?.Dispose();

            // Each scheduled search owns its own token source, which the next OnSearch call
            // cancels; TimerTask gets this state and checks it to tell whether it is still the
            // latest search.
            var timerState = new TimerState() { CancellationToken = new CancellationTokenSource() };
            timerStates.Enqueue(timerState);
            // Fires once after 250 ms with no repeat, so each keystroke that restarts the timer
            // pushes the search back and only a pause in typing sends a query. The timer fires on
            // a thread-pool thread and hands the search to the main thread, which owns the bound
            // properties.
            timer = new Timer(s => Device.BeginInvokeOnMainThread(() => TimerTask(s)), timerState, 250, Timeout.Infinite);
        }
    }

    /// <summary>
    /// Runs on the main thread when the timer fires, and is async void, so any exception escaping
    /// the try block would not reach a caller; errors are reported and swallowed instead.
    /// </summary>
    private async void TimerTask(object timerState)
    {
        // Checks the text again when the timer fires, since it can have changed after the timer
        // was scheduled.
        if (string.IsNullOrWhiteSpace(SearchText) || SearchText.Length < 2)
        {
            SearchResults = new ObservableCollection<SearchResult>();
            HasNoResults = false;
            ResultsCount = string.Empty;
        }
        else
        {
            try
            {
                IsBusy = true;
                CheckInternet();

                // Normalises a leading "fr." prefix in any case: "FR.45" is lowered to "fr.45",
                // split into "" and "45", and rewritten as "Fr. 45", which is the text then sent
                // to the search.
                if (searchText.ToLower().StartsWith("fr."))
                {
                    searchText = searchText.ToLower();
                    var numbers = searchText.Split("fr.");
                    if (numbers.Length > 1)
                        searchText = $"Fr. {numbers.LastOrDefault()}";
                };

                // Checked before the request, so a search cancelled while it waited for the main
                // thread sends nothing.
                if (!((TimerState)timerState).CancellationToken.IsCancellationRequested)
                {
                    TypeSenseSearchResponse<TypesenseCollectible> searchResults = await _valuesProcessor.Search(SearchText);

                    // Checked again after the await: if a newer OnSearch ran while the request was
                    // in flight, this response is dropped and the newer search's results stay.
                    if (!((TimerState)timerState).CancellationToken.IsCancellationRequested)
                    {
                        // A missing or empty hits list gives an empty collection, which then sets
                        // HasNoResults.
                        SearchResults =
                              searchResults.hits != null && searchResults.hits.Any() ? new ObservableCollection<SearchResult>(searchResults.hits.Select((h) => h.document.ToSearchResult()).ToList())
                                : new ObservableCollection<SearchResult>();

                        HasNoResults = !SearchResults.Any();
                        allSearchResults = searchResults.hits?.Select((h) => h.document.ToSearchResult()).ToList();
                        // Groups hits by catalog, the key the filter tap matches; Count is the
                        // number of hits in that catalog, shown as the filter's badge.
                        FilterCategories = searchResults.hits.Select((t) => new SearchResultCategory() { Id = t.document.Catalog_id, Name = t.document.Catalog }).GroupBy((t) => t.Id).Select((t) => new SearchResultCategory() { Count = t.Count(), Id = t.First().Id, Name = t.First().Name }).ToList();
                        // With 12 hits this reads "12 results found"; an empty result gives "0
                        // results found".
                        ResultsCount = $"{SearchResults?.Count ?? 0} results found";
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the error with the search text attached, or "NULL" when there is none;
                // the results already shown stay in place.
                Crashes.TrackError(ex, new Dictionary<string, string>() { ["SearchText"] = SearchText ?? "NULL" });
            }

            // Sits outside the try, so the busy flag is cleared after success, after a reported
            // error, and also when the search was cancelled.
            IsBusy = false;
        }
        return;
    }

    /// <summary>
    /// Pending searches in the order they were scheduled; OnSearch drains it before adding one, so
    /// after each call it holds at most the search still waiting.
    /// </summary>
    Queue<TimerState> timerStates = new Queue<TimerState>();

    private class TimerState
    {
        public int Counter = 0;
        public CancellationTokenSource CancellationToken;
    }

    /// <summary>
    /// Resets the search state each time the page appears, then replaces the empty list with the
    /// customer's history, so earlier search results are not kept.
    /// </summary>
    protected override async void ViewIsAppearing(object sender, EventArgs e)
    {
        base.ViewIsAppearing(sender, e);
        // Both this field and CustId read the preference stored under "custId", with 0 as the
        // default.
        custId = Preferences.Get(nameof(custId), 0L);
        SearchText = string.Empty;
        ResultsCount = string.Empty;
        SearchResults = new ObservableCollection<SearchResult>();
        CustId = Preferences.Get(nameof(custId), 0L);

        try
        {
            // get items for search history
            ObservableCollection<SearchResult> results = new();

            var items = await App.Database.GetItemsForCustId(CustId);
            if (items.Any())
            {
                // Starts at the minimum date so the first entry that resolves opens a new day
                // group.
                DateTimeOffset lastSearchDateTime = DateTimeOffset.MinValue;
                foreach (var i in items)
                {
                    CheckInternet();
                    var entryItem = await _valuesProcessor.GetEntryItem(i.EntryId);

                    // History entries whose lookup returns no data are skipped and do not advance
                    // lastSearchDateTime.
                    if (entryItem?.Data?.FirstOrDefault() is { } value)
                    {
                        // IsFirstInList compares each entry's local day with the previous kept
                        // entry, so only a change between neighbours starts a group: days A, A, B
                        // give true, false, true, which depends on the order the items come back
                        // in.
                        var result = new SearchResult()
                        {
                            CatalogId = value.XCatalogId,
                            CatalogName = value.CatalogName,
                            CatalogPermalink = value.CatalogPermalink,
                            CalrebexLabel = value.CalrebexLabel,
                            CalrebexPublicationId = value.CalrebexPublicationId,
                            CalrebexValid = value.CalrebexValid,
                            CoinageYears = value.CoinageYears,
                            CoinageType = value.CoinageType,
                            CoinDate = value.CoinDate,
                            CoinPlex = value.CoinPlex,
                            Composition = value.Composition,
                            DenominationLong = value.DenominationLong,
                            DenominationShort = value.DenominationShort,
                            Desg = value.Desg,
                            Designer = value.Designer,
                            Diameter = value.Diameter,
                            DisplayTitle = value.DisplayTitle ?? value.EntryName,
                            GroupName = value.GroupName,
                            GroupId = value.GroupId,
                            EntryId = value.Id,
                            ImageUrl = value.ImageUrl,
                            Mintage = value.Mintage,
                            IsSet = value.IsSet,
                            IsType = value.IsType,
                            SeriesName = value.SeriesName,
                            Title = value.Title,
                            StrikeType = value.StrikeType,
                            SeriesId = value.SeriesId,
                            DorletorNumber = value.DorletorNumber,
                            ImageUrlSource = value.ImageUrlSource,
                            IsFirstInList = i.SearchedAt.ToLocalTime().Date != lastSearchDateTime.Date,
                            SearchDate = i.SearchedAt.ToLocalTime().ToString("MM/dd/yyyy"),
                        };

                        results.Add(result);
                        lastSearchDateTime = i.SearchedAt.ToLocalTime();
                    }
                }

                // Assigned only after every entry is resolved; if any lookup throws, the catch
                // shows the message and the partial list is dropped.
                SearchResults = results;
            }
        }
        catch (Exception ex)
        {
            await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
        }
    }

    public FreshAwaitCommand OnFilterCategoriesTapped => new FreshAwaitCommand((par, tcs) =>
    {
        // The tapped category: tapping the one already selected clears the filter, and tapping any
        // other selects it alone.
        var cat = (SearchResultCategory)par;

        //unselect, return all results
        if (FilterCategories.Any((t) => t.IsSelected))
        {
            if (cat.Id == FilterCategories.First((t) => t.IsSelected).Id)
            {
                // Restores the stored unfiltered hits when there are any.
                if (allSearchResults != null && allSearchResults.Any())
                    SearchResults = new ObservableCollection<SearchResult>(allSearchResults);
                else
                    SearchText = searchText;

                // IsSelected is cleared on each category in place; the list itself is not
                // reassigned, so no FilterCategories change is raised.
                foreach (var category in FilterCategories)
                    category.IsSelected = false;

                // Completes the awaiting command, and the early return keeps the select branch
                // from applying the filter again.
                tcs?.SetResult(true);
                return;
            }
        }

        //select, filter the results
        foreach (var c in FilterCategories)
            c.IsSelected = cat.Id == c.Id;

        // Filters the stored full list by catalog id, the same key FilterCategories was grouped
        // on, so the badge count matches the rows shown.
        SearchResults = new ObservableCollection<SearchResult>(allSearchResults.Where((t) => t.CatalogId == cat.Id));
        tcs?.SetResult(true);
    });

    public FreshAwaitCommand OnEntryItemTapped => new FreshAwaitCommand(async (par, tcs) =>
    {
        var item = (SearchResult)par;

        // History is recorded only for a positive customer id; with id 0 the tap goes straight to
        // navigation.
        if (custId > 0)
        {
            try
            {
                // Looks up an existing history row for this entry and customer; its Id is carried
                // into the saved item, or 0 when none is found.
                var currentItem = (await App.Database.GetItems(item.EntryId, CustId)).FirstOrDefault();

                var entryItem = new SearchHistoryItem
                {
                    Id = currentItem?.Id ?? 0,
                    CustId = CustId,
                    EntryId = item.EntryId,
                    SearchedAt = DateTimeOffset.UtcNow,
                    SearchKeyword = SearchText,
                    DorletorNumber = item.DorletorNumber,
                    SeriesName = item.SeriesName,
                    SeriedId = item.SeriesId,
                    GroupName = item.GroupName,
                    GroupId = item.GroupId
                };

                // Saved locally before the remote recently-viewed call, so a failure there still
                // leaves the local history entry; either failure shows an alert, and navigation
                // still goes ahead.
                await App.Database.SaveItemAsync(entryItem);
                CheckInternet();
                await _valuesProcessor.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest
                {
                    CustomerId = custId,
                    CatalogEntryId = item.EntryId
                });
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
            }
        }

        // Built from the tapped result; EntryId fills both EntryId and ItemId.
        var breadcrumb = new Breadcrumb()
        {
            EntryId = item.EntryId,
            SeriesName = item.SeriesName,
            CatalogId = item.CatalogId,
            CatalogName = item.CatalogName,
            GroupId = item.GroupId,
            GroupName = item.GroupName,
            ItemId = item.EntryId,
            ItemImageUrl = item.ImageUrl,
            SeriesId = item.SeriesId,
            ItemName = item.Title
        };

        await CoreMethods.PushPageModel<DetailMainPageModel>(breadcrumb, true, true);
        tcs?.SetResult(true);
    });
}
