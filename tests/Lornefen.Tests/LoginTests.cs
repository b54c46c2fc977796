/*
 * Exercises the login page through the running app. TestApp.Start, with or without a customer id,
 * decides whether Login or the dashboard shows first. Each test signs in by password, by
 * fingerprint or as a guest, then checks the page reached and the values Preferences holds under
 * custId and the beta and biometric keys.
 */
using StubPlatform;
using Xamarin.Essentials;
using Xunit;

namespace Lornefen.Tests
{
    public class LoginTests
    {
        [Fact]
        public async Task A1_Start_ShowsLoginWithoutAStoredCustomer_AndTheDashboardWithOne()
        {
            // With no id stored the app opens on Login; with 102 it goes straight to the
            // dashboard.
            TestApp.Start();
            Assert.IsType<LoginPage>(TestApp.Top);

            TestApp.Start(102);
            await TestApp.Dashboard();
        }

        [Fact]
        public async Task A2_SignIn_StoresTheCustomerAndOpensTheDashboard()
        {
            TestApp.Start();
            var login = TestApp.Model<LoginPageModel>();
            login.UserLogin.Username = "alice";
            login.UserLogin.Password = "alice-pass-1";
            TestApp.Tap(login.OnSignInButtonTapped);

            await TestApp.Dashboard();
            Assert.IsType<DashboardPageModel>(TestApp.Top.BindingContext);
            // Signing in stores the customer's id and the account's beta tester flag.
            Assert.Equal(101L, Preferences.Get("custId", 0L));
            Assert.True(Preferences.Get("IsBetaTester", false));
        }

        [Fact]
        public async Task A2_WrongPasswordAlerts_AndEmptyFieldsSendNothing()
        {
            TestApp.Start();
            var login = TestApp.Model<LoginPageModel>();
            // Neither an empty form nor a form without a password sends anything or raises an
            // alert.
            TestApp.Tap(login.OnSignInButtonTapped);
            login.UserLogin.Username = "alice";
            TestApp.Tap(login.OnSignInButtonTapped);
            Assert.Empty(PhonePlatform.Alerts);

            login.UserLogin.Password = "wrong";
            TestApp.Tap(login.OnSignInButtonTapped);
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 1 && !login.IsBusy);
            Assert.Equal("Oops! That username or password is not valid.", PhonePlatform.Alerts[0].Message);
            Assert.IsType<LoginPage>(TestApp.Top);
            // A failed sign-in stores no id, so Get returns the default 0.
            Assert.Equal(0L, Preferences.Get("custId", 0L));
        }

        [Fact]
        public async Task A3_FingerprintLogsInWithTheStoredCredentialsOnlyOnAMatch_AndTheSwitchIsStored()
        {
            TestApp.Start();
            var login = TestApp.Model<LoginPageModel>();
            login.UserLogin.Username = "bob";
            login.UserLogin.Password = "bob-pass-2";
            // A password sign-in comes first so that the next start has stored credentials and
            // offers fingerprint login.
            TestApp.Tap(login.OnSignInButtonTapped);
            await TestApp.Dashboard();

            TestApp.Start();
            login = TestApp.Model<LoginPageModel>();
            Assert.True(login.IsBiometricsEnabled);
            // The tap flips the stored biometric switch to false and the check box icon to
            // unchecked.
            TestApp.Tap(login.OnEnableBioAuthTapped);
            Assert.False(Preferences.Get("IsBiometricAuthEnabled", true));
            Assert.Equal("unchecked.png", login.AuthCheckBoxIcon);

            // Without a fingerprint match, the app is still on Login after a short wait.
            FingerprintStandIn.Matches = false;
            TestApp.Tap(login.OnBioLoginButtonTapped);
            await Task.Delay(300);
            Assert.IsType<LoginPage>(TestApp.Top);

            FingerprintStandIn.Matches = true;
            TestApp.Tap(login.OnBioLoginButtonTapped);
            await TestApp.Dashboard();
            // A match signs in with the stored credentials, which belong to customer 102.
            Assert.Equal(102L, Preferences.Get("custId", 0L));
            // Matches is static, so it is reset here for later tests.
            FingerprintStandIn.Matches = false;
        }

        [Fact]
        public async Task A4_GuestOpensTheDashboardWithoutAnAccount()
        {
            TestApp.Start();
            TestApp.TapText("Continue as guest");
            await TestApp.Dashboard();
            // A guest gets no stored id, so Get returns the default passed in.
            Assert.Equal(-1L, Preferences.Get("custId", -1L));
        }
    }
}
