/*
 * Drives the login screen: password sign-in, biometric sign-in with credentials saved in
 * SecureStorage, and guest, register and forgot-password navigation. Each time the view appears,
 * ViewIsAppearing clears stored customer ids, masks the saved username, and then uses the platform
 * auth type and the IsBiometricAuthEnabled preference to choose. It either shows an opt-in label
 * or shows a biometric login button, and in the second case it also starts authentication at once
 * unless Init flagged a sign-out. Both sign-in paths map credentials to a UserLoginRequest for the
 * user processor, store custId and IsBetaTester, and replace the app's main page with a dashboard
 * navigation container.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
	public class LoginPageModel : BasePageModel
	{
		/// <summary>
		/// Set in the constructor; both sign-in paths log in through its LogIn call.
		/// </summary>
		IUserProcessor _userProcessor;

		bool _isBiometricsLabelVisible;
		public bool IsBiometricsLabelVisible
		{
			get 
			{ 
				return _isBiometricsLabelVisible; 
			}
			private set
			{
				if (_isBiometricsLabelVisible == value)
					return;

				_isBiometricsLabelVisible = value;
				OnPropertyChanged();
			}
		}

		bool _isBioLoginVisible;
		public bool IsBioLoginVisible
		{
			get { return _isBioLoginVisible; }
			private set
			{
				if (_isBioLoginVisible == value)
					return;

				_isBioLoginVisible = value;
				OnPropertyChanged();
			}
		}

		string _bioLoginButtonText;
		public string BioLoginButtonText
		{
			get { return _bioLoginButtonText; }
			private set
			{
				if (string.Equals(_bioLoginButtonText, value, StringComparison.Ordinal))
					return;

				_bioLoginButtonText = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Set only by Init; when true, ViewIsAppearing still shows the biometric button but does
		/// not start authentication by itself.
		/// </summary>
		bool _userLoggedOut;
		public bool UserLoggedOut
		{
			get { return _userLoggedOut; }
			private set
			{
				if (_userLoggedOut == value)
					return;

				_userLoggedOut = value;
				OnPropertyChanged();
			}
		}

		string _authString;
		public string AuthString
		{
			get { return _authString; }
			private set
			{
				if (string.Equals(_authString, value, StringComparison.Ordinal))
					return;

				_authString = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Computed from IsBiometricsEnabled, so the IsBiometricsEnabled setter raises its change.
		/// </summary>
		public string AuthCheckBoxIcon => IsBiometricsEnabled ? "checked.png" : "unchecked.png";

		bool _isBiometricsEnabled;
        public bool IsBiometricsEnabled
        {
            get { return _isBiometricsEnabled; }
            private set
            {
                if (_isBiometricsEnabled == value)
                    return;

                _isBiometricsEnabled = value;
				// Command properties build a new FreshAwaitCommand on every read, so raising a
				// change for them makes bindings fetch a fresh instance.
				OnPropertyChanged(nameof(AuthCheckBoxIcon));
				OnPropertyChanged(nameof(OnEnableBioAuthTapped));
				OnPropertyChanged();
			}
        }

        UserLogin _userLogin;
		public UserLogin UserLogin 
		{
			get { return _userLogin; }
			set
			{
				if (Equals(_userLogin, value))
					return;

				_userLogin = value;
				// The sign-in command's CanExecute reads UserLogin.CanSubmit, so replacing
				// UserLogin raises a change for that command too.
				OnPropertyChanged(nameof(OnSignInButtonTapped));
				OnPropertyChanged();
			}
		}

        public LoginPageModel(IUserProcessor userProcessor)
		{
			_userProcessor = userProcessor;
			// Starts with an empty UserLogin so the sign-in CanExecute check has an object to
			// test.
			UserLogin = new UserLogin();
		}

		public override void Init(object initData)
		{
			base.Init(initData);
			// Any boxed bool, true or false, marks arrival after sign-out; MorePageModel passes
			// true.
			if (initData is bool)
			{
				UserLoggedOut = true;
			}
		}

		internal void OnViewAppeared()
		{
		}

		public void SetMainPage()
		{
            // A new navigation container replaces the whole main page, so the login page is not
            // left on a back stack.
            var fn = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<DashboardPageModel>());
			App.Current.MainPage = fn;
		}

		protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
			base.ViewIsAppearing(sender, e);

            // Remove values stored for pdf streaming
            Preferences.Remove("custId");
			// MorePageModel treats a positive custId as signed in, so removing it here makes
			// reaching this page mean signed out.
			Preferences.Remove("CustId");
			Preferences.Remove("subscribed");

            // Keep up to 4 first chars of username and mask the rest with *
			var username = await SecureStorage.GetAsync("UserName") ?? "****";
			// Keeps at most Length - 1 leading characters, capped at 4: "abcdefgh" gives
			// "abcd****", "abc" gives "ab****", and the "****" fallback gives "***" + "****",
			// which is the "*******" the next check tests for.
			username = username.Substring(0, Math.Min(username.Length - 1, 4)) + "****";

            // Get Auth Type
            var authType = LocalAuthType.None;

			// On every other platform authType stays None.
			if (Device.RuntimePlatform == "iOS")
				authType = DependencyService.Get<ILocalAuthHelper>().GetLocalAuthType();

			// This branch runs on every non-iOS device, when the opt-in preference is off, or when
			// no username is stored; it switches the opt-in on, and on non-iOS devices authType is
			// None, so the label stays hidden.
			if (Device.RuntimePlatform != "iOS" || Preferences.Get("IsBiometricAuthEnabled", false) == false
													|| username == "****" || username == "*******")
			{
				IsBiometricsEnabled = true;
				Preferences.Set("IsBiometricAuthEnabled", true);

				switch (authType) {
					case LocalAuthType.FaceId:
						IsBiometricsLabelVisible = true;
                        AuthString = "Turn on Face ID login";
						break;
					case LocalAuthType.TouchId:
					case LocalAuthType.NewAndroidBiometric:
						IsBiometricsLabelVisible = true;
						AuthString = Device.RuntimePlatform == "iOS" ? "Turn on Touch ID login" : "Turn on fingerprint login";
						break;
					case LocalAuthType.None:
					case LocalAuthType.Passcode:
						IsBiometricsLabelVisible = false;
						break;
				}
			}
			else if (authType == LocalAuthType.FaceId || authType == LocalAuthType.TouchId
				|| authType == LocalAuthType.NewAndroidBiometric)
            {
				if (authType == LocalAuthType.FaceId)
				{
					BioLoginButtonText = "Log in with Face ID";
					IsBioLoginVisible = true;
				}
				else
				{
					// On iOS a non-Face ID type is Touch ID; otherwise the text depends on whether
					// the newer Android biometric API is reported.
					BioLoginButtonText = Device.RuntimePlatform == "iOS" ? "Log in with Touch ID" : authType != LocalAuthType.NewAndroidBiometric ? $"Touch fingerprint sensor to log in as {username}" : "Log in with fingerprint";
					IsBioLoginVisible = true;
				}

                // Authentication starts automatically only on a normal launch, not after an
                // explicit sign-out.
                if (UserLoggedOut == false) 
				{
					DependencyService.Get<ILocalAuthHelper>().Authenticate(username, OnBiometricAuthSuccess, () =>
					{
						// The failure callback shows an alert only for Android devices without the
						// newer biometric API.
						if (Device.RuntimePlatform == "Android" && authType != LocalAuthType.NewAndroidBiometric)
						{
							Device.BeginInvokeOnMainThread(async () =>
							{
								await CoreMethods.DisplayAlert("Lornefen", "Fingerprint authentication failed", "DISMISS");
							});
						}
					});
				}
            }
		}

		/// <summary>
		/// Toggles the opt-in and stores it, so the next ViewIsAppearing reads the new value.
		/// </summary>
		public FreshAwaitCommand OnEnableBioAuthTapped => new FreshAwaitCommand(tcs =>
		{
			IsBiometricsEnabled = !IsBiometricsEnabled;
			Preferences.Set("IsBiometricAuthEnabled", IsBiometricsEnabled);
			tcs?.SetResult(true);
		});

        public FreshAwaitCommand OnBioLoginButtonTapped => new FreshAwaitCommand(async tcs =>
        {
            // On Android below 9.0 the tap returns without prompting.
            if (Device.RuntimePlatform == "Android" // only Android popups twice
                && DeviceInfo.Version < Version.Parse("9.0")) // only <9.0 versions popup twice
            {
                return;
            }

			var username = await SecureStorage.GetAsync("UserName") ?? "******";
			// Only the first character is kept: "abcdefgh" becomes "a****", and the "******"
			// fallback becomes "*****".
			username = username.Substring(0, 1) + "****";
			DependencyService.Get<ILocalAuthHelper>().Authenticate(username, OnBiometricAuthSuccess);
			tcs?.SetResult(true);
        });

		void OnBiometricAuthSuccess()
		{
			// Marshalled to the main thread so UI state and alerts are touched there, whatever
			// thread the auth helper calls back on.
			Device.BeginInvokeOnMainThread(async () =>
			{
				Analytics.TrackEvent("Bio-login Success");
				var username = await SecureStorage.GetAsync("UserName");
				// These are the credentials OnSignInButtonTapped saved after its last successful
				// login.
				var password = await SecureStorage.GetAsync("Password");
				try
				{
					IsBusy = true;
					CheckInternet();
					var loginResponse = await _userProcessor.LogIn(((App)App.Current).Mapper.Map<UserLoginRequest>(new UserLogin
					{
						Password = password,
						Username = username
					}));

					Preferences.Set("custId", loginResponse.CustId);
					Preferences.Set("IsBetaTester", loginResponse.IsBetaTester);

					DependencyService.Get<IFirebaseAnalyticsService>()?.SetUserId(loginResponse.CustId.ToString());

					SetMainPage();
				}
				catch (Exception ex)
				{
					await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
				}
				finally
				{
					IsBusy = false;
				}
			});
		}

		public FreshAwaitCommand OnSignInButtonTapped => new FreshAwaitCommand(async tcs =>
		{
            try
			{
                IsBusy = true;
                CheckInternet();
                var loginResponse = await _userProcessor.LogIn(((App)App.Current).Mapper.Map<UserLoginRequest>(UserLogin));

				Preferences.Set("custId", loginResponse.CustId);
				Preferences.Set("IsBetaTester", loginResponse.IsBetaTester);

				DependencyService.Get<IFirebaseAnalyticsService>()?.SetUserId(loginResponse.CustId.ToString());

				// A storage failure is swallowed so a successful login still proceeds; biometric
				// login then has no new credentials to read.
				try
				{
					await SecureStorage.SetAsync("UserName", UserLogin.Username);
					await SecureStorage.SetAsync("Password", UserLogin.Password);
				}
				catch (Exception) { } //setting secure storage shouldn't even throw exceptions, but rarely we do have exception on Android and crash

				Analytics.TrackEvent("User signed in", new Dictionary<string, string> { { "username", UserLogin?.Username } });

                SetMainPage();
            }
            catch (Exception e)
            {
                // Any exception from the steps above, including from CheckInternet or LogIn, is
                // shown in an alert, and the finally block clears IsBusy.
                await CoreMethods.DisplayAlert("Something went wrong!", e.Message, "Dismiss");
            }
            finally
            {
                IsBusy = false;
                tcs?.SetResult(true);
            }
		}, () => 
				!IsBusy
				&& UserLogin?.CanSubmit == true);

		/// <summary>
		/// Sets IsBusy to true and leaves it there, so the other commands' CanExecute checks stay
		/// false after this runs.
		/// </summary>
		public FreshAwaitCommand OnGuestButtonTapped => new FreshAwaitCommand(tcs =>
        {
            IsBusy = true;
            SetMainPage();
			tcs?.SetResult(true);
        },() => !IsBusy);

		public FreshAwaitCommand OnRegisterButtonTapped => new FreshAwaitCommand(tcs =>
        {
            CoreMethods.PushPageModel<RegisterPageModel>();
            tcs?.SetResult(true);
        }, () => !IsBusy);

        public FreshAwaitCommand OnForgotPassButtonTapped => new FreshAwaitCommand(async tcs =>
        {
            // The second argument makes FreshMvvm push the page modally with no init data.
            await CoreMethods.PushPageModel<ForgotPasswordPageModel>(null, true);
            tcs?.SetResult(true);
        }, () => !IsBusy);
    }
}
