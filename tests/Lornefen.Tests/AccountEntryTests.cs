/*
 * Drives the app's account-entry screens end to end: registering and resending the confirmation,
 * resetting a password, the onboarding tutorial, the terms and privacy texts, and leaving a modal
 * page. Each test starts the app through TestApp and calls page-model handlers with TestApp.Tap.
 * It then awaits TestApp.On or TestApp.Until before asserting, since the handlers finish
 * asynchronously. Results are read from the page models, from PhonePlatform.Alerts in the order
 * they were raised, and from stored Preferences such as custId and launches.
 */
using StubPlatform;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    public class AccountEntryTests
    {
        [Fact]
        public async Task A5_RegisterShowsTheCheckYourEmailMessage_AndResendsTheConfirmation()
        {
            TestApp.Start();
            TestApp.Tap(TestApp.Model<LoginPageModel>().OnRegisterButtonTapped);
            var register = await TestApp.On<RegisterPage, RegisterPageModel>();
            register.NewUser.FirstName = "Dana";
            register.NewUser.LastName = "Diaz";
            // A fresh Guid in N format, 32 hex digits with no hyphens, gives each run an address
            // it has not registered before.
            register.NewUser.Email = $"dana.{Guid.NewGuid():N}@tests.example";
            register.NewUser.Password = "dana-pass-1";
            TestApp.Tap(register.OnSignInButtonTapped);

            // Once the message is up and IsBusy has cleared, the sign-up call has returned. The
            // new id is expected above 102, the customer other tests sign in as.
            await TestApp.Until(() => register.ShowMessage && !register.IsBusy);
            Assert.Empty(PhonePlatform.Alerts);
            Assert.True(Preferences.Get("custId", 0L) > 102);

            TestApp.Tap(register.OnResendTapped);
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 1);
            Assert.StartsWith("We've sent you the confirmation email.", PhonePlatform.Alerts[0].Message);
            Assert.True(register.ShowMessage);
        }

        [Fact]
        public async Task A5_EmptyFieldsSendNothing()
        {
            TestApp.Start();
            TestApp.Tap(TestApp.Model<LoginPageModel>().OnRegisterButtonTapped);
            var register = await TestApp.On<RegisterPage, RegisterPageModel>();
            // The first tap has every field empty and the second lacks only the password, and both
            // must be refused.
            TestApp.Tap(register.OnSignInButtonTapped);
            register.NewUser.FirstName = "Dana";
            register.NewUser.LastName = "Diaz";
            register.NewUser.Email = "dana@tests.example";
            TestApp.Tap(register.OnSignInButtonTapped);

            // Nothing can be awaited when nothing should happen, so a fixed 300 ms pause gives any
            // wrongly started request time to show before the checks.
            await Task.Delay(300);
            Assert.False(register.ShowMessage);
            Assert.Empty(PhonePlatform.Alerts);
            Assert.Equal(0L, Preferences.Get("custId", 0L));
        }

        [Fact]
        public async Task A6_ForgotPasswordSendsTheResetAndGoesBack_AndAnEmptyAddressAlerts()
        {
            var (_, email) = await TestApi.RegisterCustomer();
            TestApp.Start();
            TestApp.Tap(TestApp.Model<LoginPageModel>().OnForgotPassButtonTapped);
            var forgot = await TestApp.On<ForgotPasswordPage, ForgotPasswordPageModel>();

            TestApp.Tap(forgot.OnSendTapped);
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 1);
            Assert.Equal("Please provide an email address!", PhonePlatform.Alerts[0].Message);
            Assert.IsType<ForgotPasswordPage>(TestApp.Top);

            forgot.EmailAddress = email;
            TestApp.Tap(forgot.OnSendTapped);
            await TestApp.Until(() => TestApp.Top is LoginPage);
            // Alerts keeps earlier entries, so the reset confirmation is the second, at index 1.
            Assert.Equal("We've sent you an email with instructions to reset your password.", PhonePlatform.Alerts[1].Message);
        }

        [Fact]
        public async Task A7_FirstStartShowsTheServersThreeSlidesInOrder_ThenLogin_AndLaterStartsShowLogin()
        {
            TestApp.Start(firstStart: true);
            var tutorial = await TestApp.On<Onboarding1Page, Onboarding1PageModel>();
            var slides = (await new DataAccess.BusinessLogic.UserProcessor(new DataAccess.ApiAccess.ApiService()).GetTutorial()).Data;
            Assert.Equal(3, slides.Count);

            for (int i = 0; i < 3; i++)
            {
                // The first slide shows without a tap, and each later one needs the Read on...
                // text tapped.
                if (i > 0)
                    TestApp.TapText("Read on...");
                // The lambda reads the loop variable i, which holds because Until is awaited
                // before i moves on.
                await TestApp.Until(() => tutorial.WebView.Source is HtmlWebViewSource page && page.Html.Contains(slides[i].BodyText));
                Assert.Equal(slides[i].Headline, tutorial.Headline);
                Assert.Equal(slides[i].ImageUrl, tutorial.ImageUrl);
            }

            TestApp.TapText("Get Started");
            await TestApp.On<LoginPage, LoginPageModel>();
            Assert.Empty(PhonePlatform.Alerts);

            // Back from there shows the tutorial again, ready to be tapped (not left busy).
            await TestApp.Top.Navigation.PopAsync();
            Assert.Same(tutorial, TestApp.Model<Onboarding1PageModel>());
            Assert.False(tutorial.IsBusy);

            // The first start counted one launch. A plain Start afterwards must put LoginPage on
            // top at once, since no wait comes before the check.
            Assert.Equal(1, Preferences.Get("launches", 0));
            TestApp.Start();
            Assert.IsType<LoginPage>(TestApp.Top);
        }

        [Fact]
        public async Task A7_ReplayFromMoreEndsBackOnMore()
        {
            var more = await OpenMore();
            TestApp.Tap(more.OnTutorialTapped);
            var tutorial = await TestApp.On<Onboarding1Page, Onboarding1PageModel>();
            // The first headline is checked as soon as the page is on.
            Assert.Equal("Prices at your fingertips", tutorial.Headline);
            foreach (var headline in new[] { "Search or snap a photo", "Keep what matters" })
            {
                TestApp.Tap(tutorial.NextButtonTapped);
                await TestApp.Until(() => tutorial.Headline == headline);
            }
            // A third tap, on the last slide, ends the replay and returns to More with IsTutorial
            // cleared.
            TestApp.Tap(tutorial.NextButtonTapped);

            await TestApp.Until(() => TestApp.Top is MorePage);
            Assert.False(Preferences.Get("IsTutorial", false));
            Assert.Empty(PhonePlatform.Alerts);
        }

        [Fact]
        public async Task A8_TermsAndPrivacyShowTheirTexts()
        {
            var more = await OpenMore();
            TestApp.Tap(more.OnTermsTapped);
            var terms = await TestApp.On<TermsPage, TermsPageModel>();
            Assert.Equal("Terms of Service", terms.TitleText);
            Assert.StartsWith("These Terms of Use", terms.BodyText);

            // Terms and privacy share TermsPage and TermsPageModel, so the test goes back to More
            // between them.
            TestApp.Tap(terms.OnBackButtonTapped);
            await TestApp.Until(() => TestApp.Top is MorePage);
            TestApp.Tap(more.OnPrivacyTapped);
            var privacy = await TestApp.On<TermsPage, TermsPageModel>();
            Assert.Equal("Privacy policy", privacy.TitleText);
            Assert.Contains("This privacy policy sets out how", privacy.BodyText);
        }

        [Fact]
        public async Task A13_BackFromAModalPageReturnsToTheOneBelow()
        {
            TestApp.Start();
            var login = TestApp.Model<LoginPageModel>();
            TestApp.Tap(login.OnForgotPassButtonTapped);
            var forgot = await TestApp.On<ForgotPasswordPage, ForgotPasswordPageModel>();
            // Forgot password opens as a modal, one entry on the modal stack. Back must pop it and
            // leave the same login model on top.
            Assert.Single(Application.Current.MainPage.Navigation.ModalStack);

            TestApp.Tap(forgot.OnBackButtonTapped);
            await TestApp.Until(() => TestApp.Top is LoginPage);
            Assert.Same(login, TestApp.Model<LoginPageModel>());
            Assert.Empty(Application.Current.MainPage.Navigation.ModalStack);
        }

        /// <summary>Starts the app as a guest and opens More from the home page's bottom bar.</summary>
        static async Task<MorePageModel> OpenMore()
        {
            TestApp.Start();
            TestApp.Tap(TestApp.Model<LoginPageModel>().OnGuestButtonTapped);
            TestApp.Tap((await TestApp.Dashboard()).BottomNavButtonTapped, "more");
            var more = await TestApp.On<MorePage, MorePageModel>();
            // Alerts from the guest start are dropped so callers' checks see only alerts raised
            // after More is open.
            PhonePlatform.Alerts.Clear();
            return more;
        }
    }
}
