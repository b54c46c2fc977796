/*
 * Backs the More menu. Each command either pushes a detail page onto the current stack or replaces
 * the app's main page with a new navigation container, as the sign-in, events, dealers, news and
 * values entries do. Sign-in state comes from the custId preference that login stores. Init reads
 * it once, and the PDF and MyCALREBEX commands read it again at tap time, showing an alert instead
 * of navigating when no positive id is found.
 */
using System;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public class MorePageModel : BasePageModel
	{ 
		bool _isSignedIn;
		public bool IsSignedIn
		{
			get { return _isSignedIn; }
			set
			{
				if (_isSignedIn == value)
					return;

				_isSignedIn = value;
				OnPropertyChanged();
			}
		}

		public override void Init(object initData)
		{
			base.Init(initData);

			var id = Preferences.Get("custId", 0L);
			// A missing key yields the default 0, so only a positive id counts as signed in;
			// IsSignedIn is read once here and is not updated by later preference changes.
			IsSignedIn = id > 0;
		}

		public FreshAwaitCommand OnAccountTapped => new FreshAwaitCommand(async tcs =>
		{
			await CoreMethods.PushPageModel<AccountPageModel>();
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnSignInTapped => new FreshAwaitCommand(tcs =>
		{
			// Passing true makes LoginPageModel.Init set UserLoggedOut, so the login page shows
			// the biometric button without starting authentication itself.
			var fn = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<LoginPageModel>(true));
			App.Current.MainPage = fn;
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnCountryBookTapped => new FreshAwaitCommand(async tcs =>
		{
			await CoreMethods.PushPageModel<ByCountryPageModel>();
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnTutorialTapped => new FreshAwaitCommand(async tcs =>
		{
			// The flag is written before the push, so it is already stored when the onboarding
			// page model is created.
			Preferences.Set("IsTutorial", true);
			await CoreMethods.PushPageModel<Onboarding1PageModel>();
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnPdfViewTapped => new FreshAwaitCommand(async tcs =>
		{
			// Re-read at tap time rather than taken from IsSignedIn, so a custId stored or removed
			// since Init is honoured.
			var id = Preferences.Get("custId", 0L);

			if (id > 0)
				await CoreMethods.PushPageModel<PdfListPageModel>();
			else
				await CoreMethods.DisplayAlert("Lornefen", "Please sign in to use this feature", "OK");
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnMyCALREBEXTapped => new FreshAwaitCommand(async tcs =>
		{
			var id = Preferences.Get("custId", 0L);

			if (id > 0)
				await CoreMethods.PushPageModel<MyCalrebexPageModel>();
			else
				await CoreMethods.DisplayAlert("Lornefen", "Please sign in to use this feature", "OK");
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnContactTapped => new FreshAwaitCommand(async tcs =>
		{
			await CoreMethods.PushPageModel<ContactPageModel>();
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnFeedbackTapped => new FreshAwaitCommand(async tcs =>
        {
            await CoreMethods.PushPageModel<FeedbackPageModel>();
			tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnPrivacyTapped => new FreshAwaitCommand(async tcs =>
        {
            // The string passed as init data is the only difference between the privacy and terms
            // entries.
            await CoreMethods.PushPageModel<TermsPageModel>("privacy");
			tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnTermsTapped => new FreshAwaitCommand(async tcs =>
        {
            await CoreMethods.PushPageModel<TermsPageModel>("terms");
			tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnEventsButtonTapped => new FreshAwaitCommand(async tcs =>
		{
			// Replacing the main page drops the current navigation stack instead of pushing onto
			// it.
			var fn = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<EventsPageModel>());
			App.Current.MainPage = fn;
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnDealerButtonTapped => new FreshAwaitCommand(tcs =>
		{
			var fn = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<DealersPageModel>());
			App.Current.MainPage = fn;
			tcs?.SetResult(true);
		});

		public FreshAwaitCommand OnNewsButtonTapped => new FreshAwaitCommand(tcs =>
		{
			var fn = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<NewsPageModel>());
			App.Current.MainPage = fn;
			tcs?.SetResult(true);
		});

        public FreshAwaitCommand OnValuesButtonTapped => new FreshAwaitCommand(tcs =>
		{
			var fn = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<ValuesPageModel>());
			App.Current.MainPage = fn;
			tcs?.SetResult(true);
		});
	}    
}
