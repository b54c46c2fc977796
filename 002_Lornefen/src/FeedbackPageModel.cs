/*
 * Collects a feedback message and a contact email from the user and emails them, with account, app
 * and device details, over SMTP. When the page appears, a stored customer id triggers a user
 * lookup whose result both prefills the contact email and fills the user section of the message.
 * Sending is refused while the message body is blank. A successful send raises ShowSentModal, and
 * a failure shows an alert instead.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;

namespace Lornefen
{
    public class FeedbackPageModel : BasePageModel
    {
        IUserProcessor _userProcessor;

        string bodyText;
        public string BodyText
        {
            get { return bodyText; }
            set
            {
                if (string.Equals(bodyText, value, StringComparison.Ordinal))
                    return;

                bodyText = value;
                OnPropertyChanged();
            }
        }

        string emailText;
        public string EmailText
        {
            get { return emailText; }
            set
            {
                if (string.Equals(emailText, value, StringComparison.Ordinal))
                    return;

                emailText = value;
                OnPropertyChanged();
            }
        }

        bool showSentModal;

        public bool ShowSentModal
        {
            get { return showSentModal; }
            set
            {
                if (showSentModal == value)
                    return;

                showSentModal = value;
                OnPropertyChanged();
            }
        }

        public FeedbackPageModel(IUserProcessor userProcessor)
        {
            _userProcessor = userProcessor;
        }

        UserResponse user;
        public UserResponse User
        {
            get { return user; }
            private set
            {
                if (Equals(user, value))
                    return;

                user = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Loads the user only when a customer id is stored; any failure in the connectivity check
        /// or the lookup is shown as an alert rather than thrown.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // A stored value of 0, or no stored value at all, is treated as a guest, so User stays
            // null and the message later reports "GUEST USER".
            var custId = Preferences.Get("custId", 0L);
            if (custId == 0)
                 return;
            try
            {
                CheckInternet();
                User = await _userProcessor.GetUser(custId);
                // Prefills with the first active address of the first data record; if there is no
                // record, no email list or no active address, the chain yields null.
                EmailText = User.Data.FirstOrDefault()?.Emails?.FirstOrDefault(t => t.Active)?.EmailAddress;
            }
            catch (Exception e1)
            {
                await CoreMethods.DisplayAlert("Lornefen", e1.Message, "Dismiss");
            }
            
        }

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public FreshAwaitCommand OnSendTapped
        {
            get
            {
                return new FreshAwaitCommand(async (tcs) =>
                {
                    if (string.IsNullOrWhiteSpace(BodyText))
                    {
                        await CoreMethods.DisplayAlert("Lornefen", "Please fill out the form before sending!", "OK");
                        // The task source is completed on this early return as well, matching the
                        // finally below for every other path.
                        tcs?.SetResult(true);
                        return;
                    }

                    // The outer finally completes the task source whether the send succeeds or
                    // fails, and after any failure alert has been awaited.
                    try
                    {
                        try
                        {
                            MailMessage mail = new MailMessage();
                            SmtpClient SmtpServer = new SmtpClient("smtp.gmail.com");

                            mail.From = new MailAddress("mobile@app.example");
                            mail.To.Add("support@app.example"); 
                            mail.Subject = "New Feedback From Mobile App";
                            // Lines are joined with "\n\r". The user email here is the first
                            // address on record whether or not it is active, which can differ from
                            // the prefilled EmailText. The timestamp holds only the local long
                            // date, with no time of day.
                            mail.Body = "Provided Email: " + EmailText +
                                "\n\rMessage: " + BodyText +
                                "\n\r\n\r------------\n\rUSER INFO\n\r------------\n\r" +
                                " User id: " + (User?.Data?.FirstOrDefault()?.Id.ToString() ?? "GUEST USER") + 
                                "\n\r User full name: " + User?.Data?.FirstOrDefault()?.FullName +
                                "\n\r User email: " + (User?.Data?.FirstOrDefault()?.Emails?.FirstOrDefault()?.EmailAddress ?? "NO EMAIL") +
                                "\n\r Using App Version: " + VersionTracking.CurrentVersion +
                                "\n\r\n\r------------\n\rDEVICE INFO\n\r------------\n\r" +
								" Device Manufacturer: " + DeviceInfo.Manufacturer +
								"\n\r Device Model: " + DeviceInfo.Model +
								"\n\r Device Name: " + DeviceInfo.Name + 
                                $"\n\r Device Platform: {DeviceInfo.Platform}\n\r" +
                                " Device OS Version: " + DeviceInfo.VersionString +
                                $"\n\r Device Type: {DeviceInfo.DeviceType}\n\r" +
                                " Timestamp: " + DateTime.Now.ToLongDateString() +
                                "\n\r";
                            // For example, "2525" gives port 2525, while a missing or non-numeric
                            // value gives 587.
                            SmtpServer.Port = int.TryParse(Environment.GetEnvironmentVariable("LORNEFEN_SMTP_PORT"), out var smtpPort) ? smtpPort : 587;
                            // This replaces the host given to the constructor above.
                            SmtpServer.Host = Environment.GetEnvironmentVariable("LORNEFEN_SMTP_HOST") ?? "smtp.mandrillapp.com";
                            SmtpServer.EnableSsl = true;
                            SmtpServer.UseDefaultCredentials = false;
                            SmtpServer.Credentials = new NetworkCredential("<SMTP_USERNAME>", "<SMTP_PASSWORD>");

                            // Sent asynchronously, so the page stays responsive during the SMTP
                            // exchange.
                            await SmtpServer.SendMailAsync(mail);
                            // Set only after the send completes, so a failed send never shows the
                            // confirmation.
                            ShowSentModal = true;
                        }
                        catch (Exception error)
                        {
                            // ShowSentModal stays false on this path, because it is assigned only
                            // after the awaited send returns.
                            await CoreMethods.DisplayAlert("Send Failed", error.Message, "OK");
                        }
                    }
                    finally
                    {
                        tcs?.SetResult(true);
                    }
                });
            }
        }
    }
}
