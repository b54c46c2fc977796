using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace Lornefen
{
	/// <summary>
	/// Search page model. Searching waits for a short pause in typing before it queries the server.
	/// </summary>
	public class NewsSearchPageModel : BasePageModel
	{
		private readonly INewsProcessor _valuesProcessor;
		private Timer timer;
		private string searchText;
		private ObservableCollection<Blog> searchResults;
		private bool hasNoResults;
		private string resultsCount;

		public ObservableCollection<Blog> SearchResults
		{
			get => searchResults;
			private set
			{
				if (Equals(searchResults, value))
				{
					return;
				}
				searchResults = value;
				OnPropertyChanged(nameof(SearchResults));
			}
		}

		public bool HasNoResults
		{
			get => hasNoResults;
			private set
			{
				if (hasNoResults == value)
				{
					return;
				}
				hasNoResults = value;
				OnPropertyChanged(nameof(HasNoResults));
			}
		}

		public string ResultsCount
		{
			get => resultsCount;
			private set
			{
				if (String.Equals(resultsCount, value, StringComparison.Ordinal))
				{
					return;
				}
				resultsCount = value;
				OnPropertyChanged(nameof(ResultsCount));
			}
		}

		public string SearchText
		{
			get => searchText;
			set
			{
				if (String.Equals(searchText, value, StringComparison.Ordinal))
				{
					return;
				}
				searchText = value;
				OnPropertyChanged(nameof(SearchText));
			}
		}

		public ICommand PerformSearch => new Command<string>((query) => { OnSearch(query); });

		public void OnSearch(string query)
		{
			// Assigns the field directly, so no property change is raised for this text.
			searchText = query;
			ResultsCount = String.Empty;

			// Every earlier search is cancelled, so a request still awaiting its results cannot
			// overwrite the list after the query was cleared or changed.
			while (timerStates.Count > 0)
				timerStates.Dequeue().CancellationToken.Cancel();

			// Fewer than 2 non-blank characters clears the results and cancels any pending search.
			if (string.IsNullOrWhiteSpace(query) || query.Length < 2)
			{
				SearchResults = new ObservableCollection<Blog>();
				HasNoResults = false;
				timer?.Dispose();
				return;
			}

			// Each keystroke disposes the pending timer, so only the last query within 250 ms
			// reaches the server.
			timer?.Dispose();

			var _timerState = new TimerState {Counter = 0, CancellationToken = new CancellationTokenSource()};
			timerStates.Enqueue(_timerState);

			// Fires once after 250 ms. A period of -1 stops it from repeating. The timer fires on
			// a thread-pool thread and hands the search to the main thread, which owns the bound
			// properties.
			timer = new Timer(s => Device.BeginInvokeOnMainThread(() => TimerTask(s)), _timerState, 250, -1);
		}

		public FreshAwaitCommand LoadMoreNewsIems =>
			new FreshAwaitCommand(async (par, tcs) =>
			{
				try
				{
					CheckInternet();

					// Paging offset is the number of results already shown.
					var res = await _valuesProcessor.SearchNews(SearchResults.Count, 25, SearchText);

					if (res.Blogs != null && res.Blogs.Any())
					{
						foreach (var item in res.Blogs)
						{
							SearchResults.Add(item);
						}
					}
				}
				catch (Exception ex)
				{
					await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
				}
				finally
				{
					IsBusy = false;
					tcs?.SetResult(true);
				}
			});

		/// <summary>
		/// Runs on the main thread when the timer fires and reads SearchText at that time, so it
		/// uses the newest text rather than the text that started the timer. It is async void, so
		/// errors are reported and swallowed here.
		/// </summary>
		private async void TimerTask(object timerState)
		{
			try
			{
				if (string.IsNullOrWhiteSpace(SearchText) || SearchText.Length < 2)
				{
					SearchResults = new ObservableCollection<Blog>();
					HasNoResults = false;
					ResultsCount = String.Empty;
					return;
				}

				CheckInternet();

				// The first search page holds 50 results, while later pages add 25 each.
				var newsFeed = await _valuesProcessor.SearchNews(0, 50, SearchText);

				// A search cancelled while awaiting drops its results.
				if (((TimerState)timerState).CancellationToken.IsCancellationRequested)
					return;

				SearchResults = newsFeed.Blogs == null || !newsFeed.Blogs.Any() ? new ObservableCollection<Blog>() : new ObservableCollection<Blog>(newsFeed.Blogs.ToList());

				HasNoResults = !SearchResults.Any();
				ResultsCount = $"{SearchResults?.Count ?? 0} results found";
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex, new Dictionary<string, string>() { ["SearchText"] = SearchText ?? "NULL" });
			}
		}

		Queue<TimerState> timerStates = new Queue<TimerState>();

		public NewsSearchPageModel(INewsProcessor newsProcessor)
		{
			_valuesProcessor = newsProcessor;
			var _timerState = new TimerState {Counter = 0};
		}

		public FreshAwaitCommand OnItemTapped =>
			new FreshAwaitCommand(async (par, tcs) =>
			{
				ClickedItem = (Blog) par;

				await CoreMethods.PushPageModel<NewItemPageModel>(ClickedItem, true, true);

				tcs?.SetResult(true);
			});

		private Blog clickedItem;
		public Blog ClickedItem
		{
			get => clickedItem;
			private set
			{
				if (Equals(clickedItem, value))
				{
					return;
				}
				clickedItem = value;
				OnPropertyChanged(nameof(ClickedItem));
			}
		}

		/// <summary>
		/// Each time the page appears it starts from an empty search.
		/// </summary>
		protected override void ViewIsAppearing(object sender, EventArgs e)
		{
			base.ViewIsAppearing(sender, e);

			SearchText = String.Empty;
			ResultsCount = String.Empty;
			SearchResults = new ObservableCollection<Blog>();
		}

		private class TimerState
		{
			public int Counter;
			public CancellationTokenSource CancellationToken;
		}
	}
}
