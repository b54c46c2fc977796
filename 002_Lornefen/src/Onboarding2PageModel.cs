/*
 * Page model for a tutorial step that can receive a TutorialResponse as navigation data and, when
 * not busy, moves on to the third step on the next button.
 */
using System;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Forms;

namespace Lornefen
{
	internal class Onboarding2PageModel : BasePageModel
	{
		private readonly IUserProcessor _userProcessor;

		/// <summary>
		/// Assigned from outside; nothing in this class sets it.
		/// </summary>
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

		/// <summary>
		/// Filled by Init when navigation passes a TutorialResponse; the setter is public, so other
		/// code may also assign it.
		/// </summary>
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

		public Onboarding2PageModel(IUserProcessor userProcessor)
		{
			_userProcessor = userProcessor;
		}

		public override void Init(object initData)
		{
			base.Init(initData);

			// Any other init data, including null, leaves Tutorial unchanged.
			if (initData is TutorialResponse tutorial)
			{
				Tutorial = tutorial;
			}
		}

		/// <summary>
		/// Can execute only while IsBusy is false; completes tcs after the push finishes so the
		/// awaiting caller resumes.
		/// </summary>
		public FreshAwaitCommand NextButtonTapped =>
			new FreshAwaitCommand(async (tcs) =>
			{
				await CoreMethods.PushPageModel<Onboarding3PageModel>(true);
				tcs?.SetResult(true);
			},() => !IsBusy);
	}
}
