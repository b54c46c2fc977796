/*
 * Drives a paged tutorial. On first appearance it fetches the tutorial, counts its pages and shows
 * the first page's headline, image and HTML body in a WebView assigned from outside. Each
 * NextButtonTapped advances the private page index, fetches the tutorial again and shows that
 * page, and the button reads "Get Started" on the last page. One tap past the last page ends the
 * tutorial. It then opens login or goes back, depending on the IsTutorial preference, which is
 * removed in either case.
 */
using System;
using System.Linq;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
	internal class Onboarding1PageModel : BasePageModel
	{
		private readonly IUserProcessor _userProcessor;
		private string buttonText = "Read on...";

		public string ButtonText
		{
			get => buttonText;
			set
			{
				if (String.Equals(buttonText, value, StringComparison.Ordinal))
				{
					return;
				}
				buttonText = value;
				OnPropertyChanged(nameof(ButtonText));
			}
		}

		private WebView webView;
		public WebView WebView
		{
			get => webView;
			set
			{
				if (Equals(webView, value))
				{
					return;
				}
				webView = value;
				OnPropertyChanged(nameof(WebView));
			}
		}

		private TutorialResponse tutorial;
		public TutorialResponse Tutorial
		{
			get => tutorial;
			set
			{
				if (Equals(tutorial, value))
				{
					return;
				}
				tutorial = value;
				OnPropertyChanged(nameof(Tutorial));
			}
		}

		private int totalPages;
		public int TotalPages
		{
			get => totalPages;
			private set
			{
				if (totalPages == value)
				{
					return;
				}
				totalPages = value;
				OnPropertyChanged(nameof(TotalPages));
			}
		}

		private string headline;
		public string Headline
		{
			get => headline;
			private set
			{
				if (String.Equals(headline, value, StringComparison.Ordinal))
				{
					return;
				}
				headline = value;
				OnPropertyChanged(nameof(Headline));
			}
		}
		private string bodyText;
		public string BodyText
		{
			get => bodyText;
			private set
			{
				if (String.Equals(bodyText, value, StringComparison.Ordinal))
				{
					return;
				}
				bodyText = value;
				OnPropertyChanged(nameof(BodyText));
			}
		}
		private string imageUrl;
		public string ImageUrl
		{
			get => imageUrl;
			private set
			{
				if (String.Equals(imageUrl, value, StringComparison.Ordinal))
				{
					return;
				}
				imageUrl = value;
				OnPropertyChanged(nameof(ImageUrl));
			}
		}

		private int page = 0;

		public Onboarding1PageModel(IUserProcessor userProcessor)
		{
			_userProcessor = userProcessor;
		}

		/// <summary>
		/// WebView must already be assigned before this runs, since its Source is set directly; any
		/// exception raised here is shown in an alert.
		/// </summary>
		protected override async void ViewIsAppearing(object sender, EventArgs e)
		{
			base.ViewIsAppearing(sender, e);

			// The tutorial is fetched only once.
			if (Tutorial != null)
			{
				return;
			}

			IsBusy = true;

			try
			{
				CheckInternet();

				Tutorial = await _userProcessor.GetTutorial();
				TotalPages = Tutorial.Data?.Count ?? 0;

				Headline = Tutorial.Data?.FirstOrDefault()?.Headline;
				BodyText = Tutorial.Data?.FirstOrDefault()?.BodyText;
				ImageUrl = Tutorial.Data?.FirstOrDefault()?.ImageUrl;

				// Wraps the body in a styled body element with a fixed viewport and strips every
				// backslash from it before display.
				WebView.Source = new HtmlWebViewSource()
				{
					Html =
						$"<body style='background-color: #F6F7FB;color: #1E134E;font-size: 14px;text-align: center;font-family: Arial, sans-serif;'><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>{BodyText?.Replace("\\",string.Empty)}</body>"
				};
			}
			catch (Exception ex)
			{
				IsBusy = false;
				await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
			}
			finally
			{
				IsBusy = false;
			}
		}

		public FreshAwaitCommand NextButtonTapped =>
			new FreshAwaitCommand(async (tcs) =>
			{
				// With TotalPages = 3, taps move page to 1 ("Read on..."), then 2 ("Get Started",
				// last page shown), then 3, which exceeds 2 and finishes. With no pages, the first
				// tap finishes at once.
				page++;

				if (page >= TotalPages - 1)
				{
					ButtonText = "Get Started";
				}
				else
				{
					ButtonText = "Read on...";
				}

				if (page > TotalPages - 1)
				{
					// When the IsTutorial flag is set, the back action runs instead of opening the
					// login page; the flag is cleared, so this choice applies only once.
					var cached = Preferences.Get("IsTutorial", false);

					Preferences.Remove("IsTutorial");

					if (!cached)
					{
						await CoreMethods.PushPageModel<LoginPageModel>(true);
					}
					else
					{
						OnBackButtonTapped.Execute(null);
					}
				}
				else
				{
					try
					{
						CheckInternet();

						Tutorial = await _userProcessor.GetTutorial();

						// Indexes Data directly, so page must stay below its count; the branch
						// above ensures this as long as the refetched tutorial still has
						// TotalPages entries.
						Headline = Tutorial.Data[page]?.Headline;
						BodyText = Tutorial.Data[page]?.BodyText;
						ImageUrl = Tutorial.Data[page].ImageUrl;

						WebView.Source = new HtmlWebViewSource()
						{
							Html =
								$"<body style='background-color: #F6F7FB;color: #1E134E;font-size: 14px;text-align: center;font-family: Arial, sans-serif;'><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/>{BodyText?.Replace("\\",string.Empty)}</body>"
						};
					}
					catch (Exception ex)
					{
						await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
					}
				}

				tcs?.SetResult(true);
			},() => !IsBusy);
	}
}
