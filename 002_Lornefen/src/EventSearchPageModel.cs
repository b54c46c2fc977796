/*
 * Runs a debounced event search. OnSearch, reached through PerformSearch, cancels all pending
 * searches. It then either clears the results for queries under two characters or starts a
 * one-shot 250 ms timer carrying a new TimerState. When the timer fires, TimerTask asks the event
 * processor for up to 50 results on the main thread and publishes them, unless that TimerState was
 * cancelled in the meantime. Tapping a result pushes its detail page and sets a flag that decides
 * whether the results survive the page reappearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using FreshMvvm;
using System.Threading;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using Microsoft.AppCenter.Crashes;
using System.Collections.ObjectModel;

namespace Lornefen
{
    public class EventSearchPageModel : BasePageModel
    {

        readonly IEventProcessor _eventProcessor;
        /// <summary>
        /// Only the latest timer is held; each new search disposes the previous one.
        /// </summary>
        Timer timer;
        string searchText;
        bool tappedOnItem;

        private ObservableCollection<Event> _searchResults;
        public ObservableCollection<Event> SearchResults
        {
            get => _searchResults;
            private set
            {
                if (object.Equals(_searchResults, value))
                {
                    return;
                }
                _searchResults = value;
                OnPropertyChanged(nameof(SearchResults));
            }
        }

        private bool _hasNoResults;

        public bool HasNoResults
        {
            get => _hasNoResults;
            private set
            {
                if (_hasNoResults == value)
                {
                    return;
                }
                _hasNoResults = value;
                OnPropertyChanged(nameof(HasNoResults));
            }
        }

        private string _resultsCount;

        public string ResultsCount
        {
            get => _resultsCount;
            private set
            {
                if (string.Equals(_resultsCount, value, StringComparison.Ordinal))
                {
                    return;
                }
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
                {
                    return;
                }
                searchText = value;

                OnPropertyChanged(nameof(SearchText));
            }
        }

        public ICommand PerformSearch => new Command<string>((query) =>
        {
            OnSearch(query);
        });

        public void OnSearch(string query)
        {
            // The backing field is written directly, so no SearchText change is raised for text
            // the view already shows. TimerTask later reads this value.
            searchText = query;
            ResultsCount = string.Empty;
            // Every earlier search is cancelled, so a request still awaiting its results cannot
            // overwrite the list after the query was cleared or changed.
            while (timerStates.Count > 0)
                timerStates.Dequeue().CancellationToken.Cancel();
            // Blank or one-character queries clear the list and stop the pending timer. For
            // example, "a" clears the list, while "ab" starts a search.
            if (string.IsNullOrWhiteSpace(query) || query.Length < 2)
            {
                SearchResults = new ObservableCollection<Event>();
                HasNoResults = false;
                timer?.Dispose();
            }
            else
            {
                // Disposing the earlier timer restarts the 250 ms wait, so fast typing triggers a
                // search only after a pause.
                timer?.Dispose();
                TimerState tm = new TimerState { Counter = 0, CancellationToken = new CancellationTokenSource() };
                timerStates.Enqueue(tm);
                // This is a one-shot timer. Timeout.Infinite means it fires once after 250 ms and
                // never repeats. It fires on a thread-pool thread and hands the search to the main
                // thread, which owns the bound properties.
                timer = new Timer(s => Device.BeginInvokeOnMainThread(() => TimerTask(s)), tm, 250, Timeout.Infinite);
            }
        }

        /// <summary>
        /// The timer callback runs on the main thread. Because it is async void, an exception
        /// from Search is reported and swallowed here instead of escaping.
        /// </summary>
        private async void TimerTask(object timerState)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(SearchText) || SearchText.Length < 2)
                {
                    SearchResults = new ObservableCollection<Event>();
                    HasNoResults = false;
                    ResultsCount = string.Empty;
                    return;
                }
                CheckInternet();
                // Offset 0 and size 50 limit the results to the first 50 matches. SearchText is
                // read at this point, not when the timer was started.
                EventsResponse res = await _eventProcessor.Search(SearchText, 0, 50);
                // A search cancelled while awaiting drops its results.
                if (((TimerState)timerState).CancellationToken.IsCancellationRequested)
                    return;
                // A null or empty Data gives an empty collection rather than null, so the lines
                // below can count it.
                SearchResults = (res.Data != null && res.Data.Any())? new ObservableCollection<Event>(res.Data.ToList()) : new ObservableCollection<Event>();
                HasNoResults = !SearchResults.Any();
                // For example, 7 events give "7 results found"; no events give HasNoResults true
                // and "0 results found".
                ResultsCount = string.Format("{0} results found", SearchResults?.Count ?? 0);
            }
            catch (Exception ex)
            {
                // The query is attached to the error report, with "NULL" standing in when it is
                // null.
                Crashes.TrackError(ex, new Dictionary<string, string>() { ["SearchText"] = SearchText ?? "NULL" });
            }
        }

        /// <summary>
        /// Each started search's TimerState waits here until the next OnSearch cancels and removes
        /// it.
        /// </summary>
        Queue<TimerState> timerStates = new Queue<TimerState>();

        public EventSearchPageModel(IEventProcessor eventProcessor)
        {
            _eventProcessor = eventProcessor;
            TimerState tm = new TimerState { Counter = 0 };
        }


        /// <summary>
        /// The flag is set before the push, so ViewIsAppearing keeps the query and results when the
        /// detail page closes.
        /// </summary>
        public FreshAwaitCommand OnItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            Event evn = (Event)par;
            tappedOnItem = true;
            // The tapped event is pushed modally and becomes the init data of
            // EventDetailPageModel.Init.
            await CoreMethods.PushPageModel<EventDetailPageModel>(evn, true, true);
            tcs?.SetResult(true);
        });

        /// <summary>
        /// Per-search state handed to the timer callback; OnSearch cancels its token source.
        /// </summary>
        private class TimerState
        {
            public int Counter;
            public CancellationTokenSource CancellationToken;
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // The search state is cleared only while no item has been tapped.
            if (!tappedOnItem)
            {
                tappedOnItem = false;
                SearchText = string.Empty;
                ResultsCount = string.Empty;
                SearchResults = new ObservableCollection<Event>();
            }
        }
    }
}
