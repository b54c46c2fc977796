/*
 * Walks the More menu and the pages it opens (profile, password change, contact and feedback),
 * plus the bottom navigation bar. OpenMore starts the app, signed in or as a guest, reaches More
 * from the dashboard and clears startup alerts. OpenAccount then goes on to the profile and waits
 * until its data has loaded. A12 runs a local SMTP server and points the app at it through two
 * environment variables. It reads the mails saved as .eml files and decodes their quoted-printable
 * bodies with QuotedPrintable.
 */
using System.Text.RegularExpressions;
using DataAccess.ApiAccess;
using DataAccess.BusinessLogic;
using Lornefen.Controls;
using StubPlatform;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Lornefen.Tests
{
    public class MoreTests
    {
        [Fact]
        public async Task A9_MoreMenu_AGuestIsAskedToSignIn_ASignedInUserOpensEachEntry()
        {
            // A guest tapping the customer lists and the publications entry gets one sign-in alert
            // for each and stays on More.
            var more = await OpenMore(null);
            Assert.False(more.IsSignedIn);
            TestApp.Tap(more.OnMyCALREBEXTapped);
            TestApp.Tap(more.OnPdfViewTapped);
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 2);
            Assert.All(PhonePlatform.Alerts, a => Assert.Equal("Please sign in to use this feature", a.Message));
            Assert.IsType<MorePage>(TestApp.Top);
            TestApp.Tap(more.OnSignInTapped);
            await TestApp.Until(() => TestApp.Top is LoginPage);

            more = await OpenMore(102);
            Assert.True(more.IsSignedIn);
            // Each entry pushes its page. The loop waits until that page's model is idle, then
            // returns to More through the model's own back command.
            foreach (var (command, page) in new (System.Windows.Input.ICommand, Type)[]
                     { (more.OnAccountTapped, typeof(AccountPage)), (more.OnContactTapped, typeof(ContactPage)), (more.OnFeedbackTapped, typeof(FeedbackPage)) })
            {
                TestApp.Tap(command);
                await TestApp.Until(() => TestApp.Top.GetType() == page && !((BasePageModel)TestApp.Top.BindingContext).IsBusy);
                TestApp.Tap(((BasePageModel)TestApp.Top.BindingContext).OnBackButtonTapped);
                await TestApp.Until(() => TestApp.Top is MorePage);
            }
            TestApp.Tap(more.OnNewsButtonTapped);
            await TestApp.Until(() => TestApp.Top is NewsPage);
            Assert.Empty(PhonePlatform.Alerts);
        }

        [Fact]
        public async Task A10_Profile_LoadsTheCustomer_SavesAnEdit_EditCompanyOpensTheBrowser_LogOutForgetsTheId()
        {
            // RegisterCustomer gives a fresh customer and its email, so the profile shown is that
            // customer's.
            var (id, email) = await TestApi.RegisterCustomer();
            var account = await OpenAccount(id);
            Assert.Equal("Test Customer", account.FullName);
            Assert.Equal(email, account.UserData.Emails[0].EmailAddress);
            Assert.True(account.PersonalDetailsVisible);

            // Tab "1" swaps the personal details panel for the company panel.
            TestApp.Tap(account.OnTabSelected, "1");
            Assert.True(account.CompanyVisible);
            Assert.False(account.PersonalDetailsVisible);
            // Editing the company opens the browser rather than an in-app page, logged once in
            // Opened.
            TestApp.Tap(account.OnEditCompanyTapped);
            Assert.Equal("browser https://www.lornefen.example/cdni", Assert.Single(Opened.Log));

            account.EditUser.LastName = "Edited";
            // Saving sends EditUser to the server. Reading the user back shows the full name built
            // from the unchanged first name and the edited last name.
            TestApp.Tap(account.OnSaveTapped);
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 1);
            Assert.Equal("Your profile was saved successfully!", PhonePlatform.Alerts[0].Message);
            var saved = await new UserProcessor(new ApiService()).GetUser(id);
            Assert.Equal("Test Edited", saved.Data[0].FullName);

            // Logging out returns to Login and removes the stored id, so Get falls back to -1.
            TestApp.Tap(account.OnLogoutTapped);
            await TestApp.Until(() => TestApp.Top is LoginPage);
            Assert.Equal(-1L, Preferences.Get("custId", -1L));
        }

        [Fact]
        public async Task A11_ChangePassword_TheNewOneLogsIn_AGuestIsToldToLogIn()
        {
            var (id, email) = await TestApi.RegisterCustomer();
            var account = await OpenAccount(id);
            TestApp.Tap(account.OnChangePasswordTapped);
            var change = await TestApp.On<ChangePasswordPage, ChangePasswordPageModel>();
            // TestApi.Password is the password RegisterCustomer set for the customer.
            change.CurrentPassword = TestApi.Password;
            change.NewPassword = "changed-pass-9";
            TestApp.Tap(change.OnSaveTapped);
            // A successful change returns to the profile page with exactly one alert.
            await TestApp.Until(() => TestApp.Top is AccountPage);
            Assert.Equal("Your password was changed successfully!", Assert.Single(PhonePlatform.Alerts).Message);

            TestApp.Tap(account.OnLogoutTapped);
            await TestApp.Until(() => TestApp.Top is LoginPage);
            var login = TestApp.Model<LoginPageModel>();
            // Signing in with the email and the new password reaches the dashboard as the same
            // customer.
            login.UserLogin.Username = email;
            login.UserLogin.Password = "changed-pass-9";
            TestApp.Tap(login.OnSignInButtonTapped);
            await TestApp.Dashboard();
            Assert.Equal(id, Preferences.Get("custId", 0L));

            // As a guest the profile page still opens, but saving a password change raises an
            // alert and stays on the page.
            account = await OpenAccount(null);
            TestApp.Tap(account.OnChangePasswordTapped);
            change = await TestApp.On<ChangePasswordPage, ChangePasswordPageModel>();
            change.CurrentPassword = TestApi.Password;
            change.NewPassword = "other-pass-3";
            TestApp.Tap(change.OnSaveTapped);
            await TestApp.Until(() => PhonePlatform.Alerts.Count == 1);
            Assert.Equal("You have not logged in!", PhonePlatform.Alerts[0].Message);
            Assert.IsType<ChangePasswordPage>(TestApp.Top);
        }

        [Fact]
        public async Task A12_ContactAndFeedback_AreMailedWithTheUsersText_ABlankFormIsRefused()
        {
            // Mail goes to a local SMTP server that writes each message into this folder.
            var folder = Path.Combine(TestSetup.DataFolder, "mail");
            var smtp = new Smtp.SmtpServer();
            // The host and port are handed over in these variables, and Start returns the port the
            // server listens on.
            Environment.SetEnvironmentVariable("LORNEFEN_SMTP_HOST", "localhost");
            Environment.SetEnvironmentVariable("LORNEFEN_SMTP_PORT", smtp.Start(folder).ToString());
            try
            {
                var more = await OpenMore(102);
                TestApp.Tap(more.OnContactTapped);
                var contact = await TestApp.On<ContactPage, ContactPageModel>();
                // EmailText is loaded after the page opens, so the test waits for it before
                // sending.
                await TestApp.Until(() => contact.EmailText != null);
                // Sending with an empty body is refused with an alert, and no mail goes out, as
                // the count of two mails below shows.
                TestApp.Tap(contact.OnSendTapped);
                await TestApp.Until(() => PhonePlatform.Alerts.Count == 1);
                Assert.Equal("Please fill out the form before sending!", PhonePlatform.Alerts[0].Message);

                const string question = "Where can I find the 1909-S VDB cent? The price grid shows no row for it in the series I opened today.";
                contact.BodyText = question;
                TestApp.Tap(contact.OnSendTapped);
                await TestApp.Until(() => contact.ShowSentModal);
                TestApp.Tap(contact.OnBackButtonTapped);
                await TestApp.Until(() => TestApp.Top is MorePage);

                TestApp.Tap(more.OnFeedbackTapped);
                var feedback = await TestApp.On<FeedbackPage, FeedbackPageModel>();
                const string opinion = "The new dealer list is great, thank you.";
                feedback.BodyText = opinion;
                TestApp.Tap(feedback.OnSendTapped);
                await TestApp.Until(() => feedback.ShowSentModal);
                // There is still only the blank-form alert, because a successful send shows the
                // sent modal instead.
                Assert.Single(PhonePlatform.Alerts);

                // Each send leaves one file. Bodies are decoded before searching because long
                // lines can be split by soft line breaks.
                var mails = Directory.GetFiles(folder, "*.eml").Select(f => QuotedPrintable(File.ReadAllText(f))).ToList();
                Assert.Equal(2, mails.Count);
                // The contact mail carries the question, the page's email text and the sender's
                // customer id 102.
                Assert.Contains(mails, m => m.Contains("Subject: New Message From Mobile App") && m.Contains("Message: " + question)
                                            && m.Contains("Provided Email: " + contact.EmailText) && m.Contains("User id: 102"));
                Assert.Contains(mails, m => m.Contains("Subject: New Feedback From Mobile App") && m.Contains("Message: " + opinion));
            }
            finally
            {
                // This runs in finally so that a failed assertion cannot leave later tests pointed
                // at a stopped server.
                smtp.Stop();
                Environment.SetEnvironmentVariable("LORNEFEN_SMTP_HOST", null);
                Environment.SetEnvironmentVariable("LORNEFEN_SMTP_PORT", null);
            }
        }

        [Fact]
        public async Task A13_EachBottomNavEntryShowsItsPage()
        {
            await OpenMore(102);
            // Each step taps one entry on the current page's bottom bar and waits for its page,
            // ending back on the dashboard.
            foreach (var (entry, page) in new[] { ("values", typeof(ValuesPage)), ("news", typeof(NewsPage)), ("events", typeof(EventsPage)), ("dealers", typeof(DealersPage)), ("more", typeof(MorePage)), ("home", typeof(DashboardPage)) })
            {
                // Every page has its own BottomNav, so it is looked up again after each
                // navigation.
                var nav = TestApp.Descendants(TestApp.Top).OfType<BottomNav>().Single();
                // Containers for more than one layout can share a ClassId, so only the visible one
                // is tapped; Single requires exactly one.
                var button = nav.Children.OfType<StackLayout>().Single(s => s.ClassId == entry && s.IsVisible);
                ((TapGestureRecognizer)button.GestureRecognizers[0]).SendTapped(button);
                await TestApp.Until(() => TestApp.Top.GetType() == page && !((BasePageModel)TestApp.Top.BindingContext).IsBusy);
            }
            await TestApp.Dashboard();
            // A phone shows the phone's more tab, not the tablet's.
            Assert.True(TestApp.Descendants(TestApp.Top).OfType<BottomNav>().Single().FindByName<StackLayout>("MoreButtonContainer").IsVisible);
        }

        /// <summary>Starts the app (signed in with the id, else as a guest from Login) and opens More from the home page's bottom bar.</summary>
        static async Task<MorePageModel> OpenMore(long? custId)
        {
            TestApp.Start(custId);
            // With no customer stored the app opens on Login, so a guest first taps through it.
            if (custId == null)
                TestApp.Tap(TestApp.Model<LoginPageModel>().OnGuestButtonTapped);
            TestApp.Tap((await TestApp.Dashboard()).BottomNavButtonTapped, "more");
            var more = await TestApp.On<MorePage, MorePageModel>();
            // Startup alerts are cleared so each test counts only its own.
            PhonePlatform.Alerts.Clear();
            return more;
        }

        /// <summary>
        /// Opens the profile from More and waits until EditUser is loaded and the model is idle, so
        /// tests read filled fields.
        /// </summary>
        static async Task<AccountPageModel> OpenAccount(long? custId)
        {
            var more = await OpenMore(custId);
            TestApp.Tap(more.OnAccountTapped);
            await TestApp.Until(() => TestApp.Top is AccountPage);
            var account = TestApp.Model<AccountPageModel>();
            await TestApp.Until(() => account.EditUser != null && !account.IsBusy);
            return account;
        }

        /// <summary>Undoes the quoted-printable transfer encoding SmtpClient gives the body.</summary>
        static string QuotedPrintable(string mail) =>
            Regex.Replace(mail.Replace("=\r\n", ""), "=([0-9A-F]{2})", m => ((char)Convert.ToByte(m.Groups[1].Value, 16)).ToString());
    }
}
