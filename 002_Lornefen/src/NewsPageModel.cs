/*
 * Backs the news feed page. On first appearance it loads 25 articles and the sponsor list, then
 * mixes sponsors into the list as Blog items flagged IsSponsor. LoadMoreNewsIems appends further
 * pages and keeps that mixing going, with SponsorsShown as a shared index into Sponsors that wraps
 * back to zero once every sponsor has been placed. Tapping an item stores it in ClickedItem and
 * either opens the sponsor's URL or pushes the article page; on return, ViewIsAppearing scrolls
 * back to that item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms.PlatformConfiguration;

namespace Lornefen
{
	public class NewsPageModel : BasePageModel
	{
		private readonly INewsProcessor _newsProcessor;
		private readonly IDealersProcessor _dealersProcessor;

		private ObservableCollection<Blog> newsItems = new ObservableCollection<Blog>();

		public NewsPageModel(INewsProcessor newsProcessor, IDealersProcessor dealersProcessor)
		{
			_newsProcessor = newsProcessor;
			_dealersProcessor = dealersProcessor;
		}

		/// <summary>
		/// Loads only while the list is empty, so returning from an article keeps the existing
		/// list; otherwise it scrolls to the last tapped item if the list still contains it.
		/// Assumes CurrentPage is a NewsPage.
		/// </summary>
		protected override async void ViewIsAppearing(object sender, EventArgs e)
		{
			base.ViewIsAppearing(sender, e);

			IsBetaTester = Preferences.Get("IsBetaTester", false);

			if (!NewsItems.Any())
			{
				await LoadData();
			}
			else
			{
				if (ClickedItem != null && NewsItems.Contains(ClickedItem))
				{
					((NewsPage)CurrentPage).ScrollToItem(ClickedItem);
				}
			}
		}

		public ObservableCollection<Blog> NewsItems
		{
			get => newsItems;
			set
			{
				if (Equals(newsItems, value))
				{
					return;
				}
				newsItems = value;
				OnPropertyChanged(nameof(NewsItems));
			}
		}

		/// <summary>
		/// Only called with an empty list, so the feed offset is 0. After a successful sponsor
		/// fetch Sponsors is never null, because missing data becomes an empty list.
		/// </summary>
		private async Task LoadData()
		{
			try
			{
				IsBusy = true;

				CheckInternet();

				var res = await _newsProcessor
					.GetFeed(NewsItems.Count, 25);

				var sponsors = await _dealersProcessor.GetSponsors();
				Sponsors = sponsors.Data ?? new List<SponsorDto>();

				if (res.Blogs != null && res.Blogs.Any())
				{
					var items = new ObservableCollection<Blog>(
						res.Blogs.Select(t =>
						{
							// Removes line breaks, then turns each pair of spaces into one in a
							// single pass, so four spaces end as two.
							t.PostSummary = t.PostSummary.Replace("\n", "").Replace("  ", " ").Trim();
							return t;
						}));

					// Each insert shifts later items, so sponsors land at indices 4, 8, 12 and so
					// on: four articles, a sponsor, then three articles before each further
					// sponsor. With 2 sponsors, i = 4 and i = 8 place both, at i = 9 (above 2 + 6)
					// the index resets, and i = 12 shows the first sponsor again.
					for (var i = 3; i < items.Count; i++)
					{
						if (Sponsors.Count > SponsorsShown && i % 4 == 0)
						{
							var item = Sponsors[SponsorsShown++];
							items.Insert(i,new Blog
								{
									PostTitle = item.CustomerName,
									PostMainImageUrl = item.ImageUrl,
									IsSponsor = true,
									SponsorWebUrl = item.DestinationUrl,
									SponsorText = item.BodyText
								});
						}

						if (i > Sponsors.Count + 6 && SponsorsShown >= Sponsors.Count)
						{
							SponsorsShown = 0;
						}
					}
					NewsItems = items;
				}
			}
			catch (Exception ex)
			{
				await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
			}
			finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Adds a sponsor right after an article whenever the list length reaches a multiple of 4,
		/// using the same wrapping SponsorsShown index as LoadData. tcs is completed in finally, so
		/// the awaiting caller resumes even after an error.
		/// </summary>
		public FreshAwaitCommand LoadMoreNewsIems =>
			new FreshAwaitCommand(async (par, tcs) =>
			{
				try
				{
					CheckInternet();

					// The offset counts the articles only, not the inserted sponsor items.
					var res = await _newsProcessor.GetFeed(NewsItems.Count(t => !t.IsSponsor), 25);

					if (res.Blogs != null && res.Blogs.Any())
					{
						foreach (var item in res.Blogs)
						{
							item.PostSummary = item.PostSummary.Replace("\n", "").Replace("  ", " ").Trim();
							NewsItems.Add(item);

							if (NewsItems.Count % 4 == 0 && Sponsors.Count > SponsorsShown)
							{
								var sponsor = Sponsors[SponsorsShown++];

								NewsItems.Add(new Blog(){ PostTitle = sponsor.CustomerName, PostMainImageUrl = sponsor.ImageUrl, IsSponsor = true, SponsorWebUrl = sponsor.DestinationUrl, SponsorText = sponsor.BodyText});
							}

							if (NewsItems.Count > Sponsors.Count + 6 && SponsorsShown >= Sponsors.Count)
							{
								SponsorsShown = 0;
							}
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

		public FreshAwaitCommand OnItemTapped =>
			new FreshAwaitCommand(async (par, tcs) =>
			{
				// Stored before navigating so ViewIsAppearing can scroll back to it later.
				ClickedItem = (Blog) par;

				if (ClickedItem.IsSponsor)
				{
					await Browser.OpenAsync(ClickedItem.SponsorWebUrl);
				}
				else
				{
					await CoreMethods.PushPageModel<NewItemPageModel>(ClickedItem, true, true);
				}

				tcs?.SetResult(true);
			});

		public FreshAwaitCommand OnSearchTapped =>
			new FreshAwaitCommand(async (par, tcs) =>
			{
				await CoreMethods.PushPageModel<NewsSearchPageModel>(null, true, true);
				tcs?.SetResult(true);
			});

		public FreshAwaitCommand OnCameraTapped =>
			new FreshAwaitCommand(async (par, tcs) =>
			{
				await CoreMethods.PushPageModel<CameraPageModel>(null, true, true);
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

		private int sponsorsShown;
		public int SponsorsShown
		{
			get => sponsorsShown;
			private set
			{
				if (sponsorsShown == value)
				{
					return;
				}
				sponsorsShown = value;
				OnPropertyChanged(nameof(SponsorsShown));
			}
		}

		private List<SponsorDto> sponsors;
		public List<SponsorDto> Sponsors
		{
			get => sponsors;
			private set
			{
				if (Equals(sponsors, value))
				{
					return;
				}
				sponsors = value;
				OnPropertyChanged(nameof(Sponsors));
			}
		}
	}
}
