/*
 * Backs a contact form page: when the page appears it reads a stored customer id, loads that user
 * through the injected processor and prefills the email field with the user's first active
 * address. The send command checks that a message was entered, builds a plain-text email from the
 * entered email and message plus user, app-version and device details, and sends it over SMTP. The
 * SMTP host and port come from environment variables when set. The send reads the User loaded on
 * appearing and falls back to guest text when it has no record. Errors in either path are shown as
 * alerts.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;

namespace Lornefen
{
    public class ContactPageModel : BasePageModel
    {
        private string _bodyText;
        private readonly IUserProcessor _userProcessor;
        private string _emailText;
        private bool _showSentModal;
        private UserResponse _user;

        public string BodyText
        {
            get => _bodyText;
            set
            {
                // Ordinal comparison means a change in case alone still counts as a change.
                // Notifications fire only when the value differs, so re-setting the same text does
                // not trigger extra binding updates.
                if (string.Equals(_bodyText, value, StringComparison.Ordinal)) return;
                _bodyText = value;
                OnPropertyChanged(nameof(BodyText));
            }
        }

        public string EmailText
        {
            get => _emailText;
            set
            {
                if (string.Equals(_emailText, value, StringComparison.Ordinal)) return;
                _emailText = value;
                OnPropertyChanged(nameof(EmailText));
            }
        }

        public bool ShowSentModal
        {
            get => _showSentModal;
            set
            {
                if (_showSentModal == value) return;
                _showSentModal = value;
                OnPropertyChanged(nameof(ShowSentModal));
            }
        }

        public UserResponse User
        {
            get => _user;
            // The setter is private, so User is set only by the lookup when the page appears.
            private set
            {
                // The static object.Equals handles a null on either side. Replacing the user with
                // an equal instance raises no notification.
                if (Equals(_user, value)) return;
                _user = value;
                OnPropertyChanged(nameof(User));
            }
        }

        public ContactPageModel(IUserProcessor userProcessor)
        {
            _userProcessor = userProcessor;
        }

        /// <summary>
        /// The override is async void, so the try/catch below is what stops a failed lookup from
        /// escaping as an unobserved exception.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // USER INFORMATION
            var customerId = Preferences.Get("custId", 0L);
            // A stored id of 0, which is also the default when the key is missing, means there is
            // no user to load. In that case EmailText keeps whatever it held before.
            if (customerId == 0) return;
            try
            {
                CheckInternet();
                User = await _userProcessor.GetUser(customerId);
                _ = User.Data;
                // This takes the first user record and then its first active email. If any step is
                // null or empty, the result is null and the email field is cleared.
                EmailText = User.Data.FirstOrDefault()?.Emails
                    ?.FirstOrDefault(t => t.Active)
                    ?.EmailAddress;
            }
            catch (Exception ex)
            {
                // Any exception from the connectivity check or the user lookup ends up here and is
                // shown with its own message.
                await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
            }
        }

        /// <summary>
        /// Sends the message to support by email, along with user and device details.
        /// </summary>
        public FreshAwaitCommand OnSendTapped => new FreshAwaitCommand(async (tcs) =>
        {
            // A body that is null, empty or whitespace only is rejected before any mail object is
            // built.
            if (string.IsNullOrWhiteSpace(BodyText))
            {
                await CoreMethods.DisplayAlert("Lornefen", "Please fill out the form before sending!", "OK");
                // This path returns before the try block, so it completes the command's task
                // itself rather than relying on the finally below.
                tcs?.SetResult(true);
                return;
            }

            try
            {
                var mail = new MailMessage();
                var smtpServer = new SmtpClient("smtp.gmail.com");

                mail.From = new MailAddress("mobile@app.example");

                mail.To.Add("support@app.example");
                mail.Subject = "New Message From Mobile App";
                // Only the user id has a fallback. With no loaded record it reads "GUEST USER".
                // The name and email lines concatenate null as an empty string.
                mail.Body = "Provided Email: " + EmailText
                                               + "\n\rMessage: " + BodyText
                                               + "\n\r\n\r------------\n\rUSER INFO\n\r------------\n\r" +
                                               " User id: " + (User?.Data?.FirstOrDefault()?.Id.ToString() ??
                                                               "GUEST USER")
                                               + "\n\r" +
                                               " User full name: " + User?.Data?.FirstOrDefault()
                                                   ?.FullName
                                               + "\n\r" +
                                               " User email: " + User?.Data?.FirstOrDefault()
                                                   ?.Emails?.FirstOrDefault()?.EmailAddress
                                               + "\n\r Using App Version: " +
                                               VersionTracking.CurrentVersion
                                               + "\n\r\n\r" +
                                               "------------\n\rDEVICE INFO\n\r------------\n\r" +
                                               " Device Manufacturer: " + DeviceInfo.Manufacturer
                                               + "\n\r" +
                                               " Device Model: " + DeviceInfo.Model
                                               + "\n\r" +
                                               " Device Name: " + DeviceInfo.Name
                                               + "\n\r"
                                               + $" Device Platform: {DeviceInfo.Platform}\n\r" +
                                               " Device OS Version: " + DeviceInfo.VersionString
                                               + "\n\r"
                                               + $" Device Type: {DeviceInfo.DeviceType}\n\r" +
                                               " Timestamp: " + DateTime.Now.ToLongDateString()
                                               + "\n\r";
                // An unset or non-numeric variable falls back to 587. For example, "2525" gives
                // port 2525, while "abc" or no variable gives 587.
                smtpServer.Port = int.TryParse(Environment.GetEnvironmentVariable("LORNEFEN_SMTP_PORT"), out var smtpPort) ? smtpPort : 587;
                // Setting Host replaces the host given to the SmtpClient constructor. This value
                // is the one the send uses.
                smtpServer.Host = Environment.GetEnvironmentVariable("LORNEFEN_SMTP_HOST") ?? "smtp.mandrillapp.com";

                // With System.Net.Mail, EnableSsl upgrades the plain connection through STARTTLS
                // rather than opening it already encrypted.
                smtpServer.EnableSsl = true;
                smtpServer.UseDefaultCredentials = false;
                smtpServer.Credentials = new System.Net.NetworkCredential("SMTP_USERNAME",
                    "SMTP_PASSWORD");
                // Sent asynchronously, so the page stays responsive. Any delivery or
                // authentication error is thrown here and shown by the catch below.
                await smtpServer.SendMailAsync(mail);

                // Reached only if the send completed without throwing, so the confirmation never
                // appears for a failed send.
                ShowSentModal = true;
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Send Failed", ex.Message, "OK");
            }
            finally
            {
                // The finally block completes the command's task after both a successful and a
                // failed send, so the command is never left waiting.
                tcs?.SetResult(true);
            }
        });
    }
}
