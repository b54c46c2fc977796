using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;

namespace Lornefen
{
    /// <summary>
    /// Search page that queries dealers as the user types, with a short debounce.
    /// </summary>
    public class DealerSearchPageModel : BasePageModel
    {
        private IDealersProcessor _dealerProcessor;
        /// <summary>
        /// Holds the pending debounce timer. Disposing it cancels a search that has not fired yet;
        /// a search already running is cancelled through its TimerState's token.
        /// </summary>
        private Timer timer;
        private string searchText;

        private ObservableCollection<Dealer> _searchResults;
        public ObservableCollection<Dealer> SearchResults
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

        private bool _hasNoResults = false;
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
                if (System.String.Equals(_resultsCount, value, StringComparison.Ordinal))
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
                if (System.String.Equals(searchText, value, StringComparison.Ordinal))
                {
                    return;
                }
                searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        public ICommand PerformSearch
        {
            get
            {
                return new Command<string>((query) =>
                {
                    OnSearch(query);
                });
            }
        }

        public void OnSearch(string query)
        {
            // Writes the backing field directly, so no property change is raised for a value the
            // view already holds.
            searchText = query;
            ResultsCount = string.Empty;
            // Every earlier search is cancelled, so a request still awaiting its results cannot
            // overwrite the list after the query was cleared or changed.
            while (timerStates.Count > 0)
                timerStates.Dequeue().CancellationToken.Cancel();
            // Queries shorter than 2 characters clear the results and cancel any pending search
            // without calling the server.
            if (string.IsNullOrWhiteSpace(query) || query.Length < 2)
            {
                SearchResults = new ObservableCollection<Dealer>();
                HasNoResults = false;
                timer?.Dispose();
                return;
            }
            // Each keystroke disposes the previous timer and starts a new one-shot 250 ms timer,
            // so only the last input within 250 ms runs a search. The timer fires on a thread-pool
            // thread and hands the search to the main thread, which owns the bound properties.
            timer?.Dispose();
            var state = new TimerState { Counter = 0, CancellationToken = new CancellationTokenSource() };
            timerStates.Enqueue(state);
            timer = new Timer(s => Device.BeginInvokeOnMainThread(() => TimerTask(s)), state, 250, Timeout.Infinite);
        }

        /// <summary>
        /// Runs on the main thread. It reads SearchText again so the search uses the newest
        /// text. It is async void, so errors are reported and swallowed here.
        /// </summary>
        private async void TimerTask(object timerState)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(SearchText) || SearchText.Length < 2)
                {
                    SearchResults = new ObservableCollection<Dealer>();
                    HasNoResults = false;
                    ResultsCount = string.Empty;
                    return;
                }

                CheckInternet();

                // Asks for the first 50 matches only. There is no paging on this page.
                var res = await _dealerProcessor.Search(SearchText, 0, 50);
                // A search cancelled while awaiting drops its results.
                if (((TimerState)timerState).CancellationToken.IsCancellationRequested)
                    return;
                SearchResults = (res.Data == null || !res.Data.Any()) ? new ObservableCollection<Dealer>() : new ObservableCollection<Dealer>(res.Data.ToList());
                HasNoResults = !SearchResults.Any();
                // Example: 7 dealers returned gives "7 results found".
                ResultsCount = $"{SearchResults?.Count ?? 0} results found";
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, new Dictionary<string, string>() { ["SearchText"] = SearchText ?? "NULL" });
            }
        }

        Queue<TimerState> timerStates = new Queue<TimerState>();


        public DealerSearchPageModel(IDealersProcessor valuesProcessor)
        {
            _dealerProcessor = valuesProcessor;
        }

        public FreshAwaitCommand OnItemTapped => new FreshAwaitCommand(async (par, tcs) =>
              {
                  Dealer d = (Dealer)par;

                  // Marks that the next appearance is a return from the detail page, so the search
                  // state is kept.
                  tappedOnItem = true;

                  await CoreMethods.PushPageModel<DealersDetailPageModel>(d);

                  tcs?.SetResult(true);

              });

        private bool tappedOnItem = false;
        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // A fresh arrival clears the previous query and results. The flag is never reset after
            // a return from detail, so later appearances keep the old state as well.
            if (!tappedOnItem)
            {
                tappedOnItem = false;
                SearchText = string.Empty;
                ResultsCount = string.Empty;
                SearchResults = new ObservableCollection<Dealer>();
            }
        }

        class TimerState
        {
            public int Counter;
            public CancellationTokenSource CancellationToken;
        }
    }
}
