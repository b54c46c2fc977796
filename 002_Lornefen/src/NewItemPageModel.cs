/*
 * Shows one news post. Init receives a Blog, and each appearance re-fetches the full post by its
 * Id. The summary is normalised, and the post HTML is wrapped in styled markup and set on a
 * WebView that the page must assign beforehand. A video embed URL is set when the post has a video
 * id. IsBusy covers the load. The remaining commands share the post link, or replace the app's
 * main page with a new navigation root for another section.
 */
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
	public class NewItemPageModel : BasePageModel
	{
        INewsProcessor _newsProcessor;
		
		Blog newsItem;
		public Blog NewsItem
		{
			get { return newsItem; }
			set
			{
				if (Equals(newsItem, value)) return;
				newsItem = value;
				OnPropertyChanged(nameof(NewsItem));
			}
		}

		WebView webView;
		public WebView WebView
		{
			get { return webView; }
			// The internal setter lets the page hand in its own WebView; LoadData writes to
			// WebView.Source, so the WebView has to be set before the view appears.
			internal set
			{
				if (Equals(webView, value)) return;
				webView = value;
				OnPropertyChanged(nameof(WebView));
			}
		}


		string youtubeUrl;
		public string YoutubeUrl
		{
			get { return youtubeUrl; }
			set
			{
				if (string.Equals(youtubeUrl, value, StringComparison.Ordinal)) return;
				youtubeUrl = value;
				OnPropertyChanged(nameof(YoutubeUrl));
			}
		}


		public NewItemPageModel(INewsProcessor newsProcessor)
		{
			_newsProcessor = newsProcessor;

		}

		public override void Init(object initData)
		{
			base.Init(initData);

			if(initData is Blog blog)
			{
				NewsItem = blog;
            }
		}

		protected override async void ViewIsAppearing(object sender, EventArgs e)
		{
            // Cleared before loading so a video from an earlier appearance does not stay bound
            // while the new data loads.
            YoutubeUrl = string.Empty;

            base.ViewIsAppearing(sender, e);

            IsBusy = true;

            await LoadData();
		}

		/// <summary>
		/// Relies on NewsItem having been set by Init, since its Id drives the request. If the
		/// response is null, the post passed in is rendered as it is.
		/// </summary>
		private async Task LoadData()
		{
			try
			{
                CheckInternet();

                var res = await _newsProcessor.GetNewsItem(NewsItem.Id);

				if (res != null)
				{
					// Trims the summary and strips newlines; a null summary stays null.
					res.PostSummary = res.PostSummary?.Trim().Replace(Environment.NewLine, "");
					NewsItem = res;
				}

				// Wraps the content in a body with fixed colours, font and viewport, and adds an
				// inline full-width style to every img tag so images scale to the view width.
				HtmlWebViewSource source = new HtmlWebViewSource
				{
					Html = "<body style='background-color: #fff;color: #1E134E !important;font-size: 15px !important;text-align: left;line-height: 1.3;font-family: Arial, sans-serif;'><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/><style>ul {padding: 0;list-style-type: circle;}</style><div>" + NewsItem.PostContent?.Replace("<img ", "<img  style='width: 100%;' ") + "</div></body>"
            };

				WebView.Source = source;

				// Uses the fetched response only; when the fetch returned null, no video URL is
				// set.
				if (!string.IsNullOrWhiteSpace(res?.FeaturedYouTubeId))
				{
					YoutubeUrl = "https://www.youtube.com/embed/" + res.FeaturedYouTubeId;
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

        public FreshAwaitCommand OnItemTapped
        {
            get
            {
                return new FreshAwaitCommand((par, tcs) =>
                {
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnValuesButtonTapped
        {
            get
            {
                // Each section button builds a new navigation container and makes it the app's
                // main page. This replaces the whole current stack rather than pushing onto it.
                return new FreshAwaitCommand((tcs) =>
                {
                    var valuesPage = FreshPageModelResolver.ResolvePageModel<ValuesPageModel>();
                    FreshNavigationContainer navigationContainer = new FreshNavigationContainer(valuesPage);
                    Application.Current.MainPage = navigationContainer;
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnEventsButtonTapped
        {
            get
            {
                return new FreshAwaitCommand((tcs) =>
                {
                    var eventsPage = FreshPageModelResolver.ResolvePageModel<EventsPageModel>();
                    FreshNavigationContainer navigationContainer = new FreshNavigationContainer(eventsPage);
                    Application.Current.MainPage = navigationContainer;
                    tcs?.SetResult(true);
                });
            }
        }


        public FreshAwaitCommand OnDealerButtonTapped
        {
            get
            {
                return new FreshAwaitCommand((tcs) =>
                {
                    var dealerPage = FreshPageModelResolver.ResolvePageModel<DealersPageModel>();
                    FreshNavigationContainer navigationContainer = new FreshNavigationContainer(dealerPage);
                    Application.Current.MainPage = navigationContainer;
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnShareTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    try
                    {
                        // The shared link is a fixed story path plus the post's permalink, with
                        // the post title as the share title. Any failure from the share sheet is
                        // shown as an alert, and the command is still completed.
                        await Share.RequestAsync(new ShareTextRequest
                        {
                            Uri = "https://www.lornefen.example/news/story/" + NewsItem.Permalink,
                            Title = NewsItem?.PostTitle
                        });
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
                    }

                    tcs?.SetResult(true);
                });
            }
        }
    }
}
