/*
 * Shows one dealer, handed over through Init, and gives the detail page its actions. Each time the
 * page appears, the dealer's company description is wrapped in a styled HTML body and loaded into
 * the page's WebView, and HasCompanyInformation is recomputed. The tap commands start platform
 * features: the phone dialer, a maps app, an email draft or the browser. Navigation commands push
 * the search and camera page models. Each command completes its TaskCompletionSource once it is
 * done.
 */
using System;
using System.Collections.Generic;
using System.Web;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public class DealersDetailPageModel : BasePageModel
    {
        private IDealersProcessor _dealersProcessor;


        private Dealer _dealer;
        public Dealer Dealer
        {
            get => _dealer;
            set
            {
                if (object.Equals(_dealer, value))
                {
                    return;
                }
                _dealer = value;
                // Raises a change for the OnPhoneTapped command as well, so a binding reads it
                // again, and gets a new command, once the dealer changes.
                OnPropertyChanged(nameof(OnPhoneTapped));
                OnPropertyChanged(nameof(Dealer));
            }
        }

        private WebView _webView;
        public WebView WebView
        {
            get => _webView;
            internal set
            {
                if (object.Equals(_webView, value))
                {
                    return;
                }
                _webView = value;
                OnPropertyChanged(nameof(WebView));
            }
        }

        public DealersDetailPageModel(IDealersProcessor dealersProcessor)
        {
            _dealersProcessor = dealersProcessor;
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Dealer is set only when the init data is a Dealer. Any other value, or null, leaves
            // Dealer null, and ViewIsAppearing then throws when it reads the description.
            if (initData is Dealer dealer)
            {
                Dealer = dealer;
            }
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // The description counts only if it is not blank once backslashes are removed, and its
            // full length, backslashes included, is over 12 characters. For example, a value made
            // of two backslashes becomes empty and gives false.
            HasCompanyInformation = !string.IsNullOrWhiteSpace(Dealer.CompanyDescription?.Replace("\\", string.Empty)) && Dealer.CompanyDescription.Length > 12;
            HtmlWebViewSource htmlSource = new HtmlWebViewSource();
            // Backslashes are removed and every "<img " gets a full-width style, so images fit the
            // view's width. A null description leaves an empty styled body.
            htmlSource.Html = "<body style='background-color: #fff;color: #1E134E;font-size: 14px;text-align: left;font-family: Arial, sans-serif;'><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/><style>ul {padding: 0;list-style-type: circle;}</style>" + Dealer.CompanyDescription?.Replace("\\", string.Empty).Replace("<img ", "<img  style='width: 100%;' ") + "</body>";
            // WebView must be assigned through its internal setter before the page appears, or
            // this line throws.
            WebView.Source = htmlSource;
        }

        public FreshAwaitCommand OnSearchTapped => new FreshAwaitCommand(async (par, tcs) =>
              {

                  await CoreMethods.PushPageModel<SearchPageModel>();

                  tcs?.SetResult(true);
              });

        public FreshAwaitCommand OnCameraTapped => new FreshAwaitCommand(async (par, tcs) =>
              {

                  await CoreMethods.PushPageModel<CameraPageModel>();

                  tcs?.SetResult(true);
              });
        /// <summary>
        /// Runs without awaiting anything and passes the number as it is, even when Dealer is null.
        /// </summary>
        public FreshAwaitCommand OnPhoneTapped => new FreshAwaitCommand((par, tcs) =>
              {
                  PhoneDialer.Open(Dealer?.PhoneNumber);
                  tcs?.SetResult(true);
              });
        public FreshAwaitCommand OnMapTapped => new FreshAwaitCommand(async (par, tcs) =>
              {
                  // Only iOS and Android open a map. On any other platform the command completes
                  // without doing anything. The address is URL-encoded, so "1 Main St" becomes
                  // "1+Main+St".
                  if (Device.RuntimePlatform == "iOS")
                  {
                      await Launcher.OpenAsync("http://maps.apple.com/?q=" + HttpUtility.UrlEncode(Dealer.DisplayAddress));
                  }
                  else if (Device.RuntimePlatform == "Android")
                  {
                      await Launcher.OpenAsync("geo:0,0?q=" + HttpUtility.UrlEncode(Dealer.DisplayAddress));
                  }

                  tcs?.SetResult(true);
              });
        /// <summary>
        /// Opens an email draft with an empty subject and body, addressed only to the dealer's
        /// email.
        /// </summary>
        public FreshAwaitCommand OnEmailTapped => new FreshAwaitCommand(async (par, tcs) =>
              {
                  await Email.ComposeAsync(new EmailMessage
                  {
                      Subject = "",
                      Body = "",
                      To = new List<string> { Dealer?.EmailAddress }
                  });
                  tcs?.SetResult(true);
              });

        /// <summary>
        /// The command parameter is a string key that picks the link to open. Email opens a draft
        /// itself, or shows an alert when there is no address, and returns early. An unknown key
        /// completes without any action. Every other key falls through to a single browser launch
        /// below.
        /// </summary>
        public FreshAwaitCommand OnSocialIconTapped => new FreshAwaitCommand(async (par, tcs) =>
              {
                  string source = (string)par;
                  var url = string.Empty;
                  switch (source)
                  {
                      case "Facebook":
                          url = Dealer.Facebook;
                          break;
                      case "Insta":
                          url = Dealer.Instagram;
                          break;
                      case "LinkedIn":
                          url = Dealer.Twitter;
                          break;
                      case "Email":
                          if (!string.IsNullOrWhiteSpace(Dealer.EmailAddress))
                          {
                              await Email.ComposeAsync(new EmailMessage
                              {
                                  Subject = "",
                                  Body = "",
                                  To = new List<string> { Dealer.EmailAddress }
                              });
                          }
                          else
                          {
                              await CoreMethods.DisplayAlert("LorneFen", "No email address is available for this dealer.", "Dismiss");
                          }
                          // This branch returns before the shared completion at the end, so the
                          // completion has to be set here.
                          tcs?.SetResult(true);
                          return;
                      case "Web":
                          url = Dealer.WebsiteUrl?.ToString();
                          break;
                      default:
                          tcs?.SetResult(true);
                          return;
                  }
                  // A blank link shows "Not available". A link that Browser.OpenAsync rejects by
                  // throwing shows "Information not available" instead.
                  if (!string.IsNullOrWhiteSpace(url))
                  {
                      try
                      {
                          await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
                      }
                      catch (Exception)
                      {
                          await CoreMethods.DisplayAlert("LorneFen", $"Information not available for this dealer.", "Dismiss");
                      }
                  }
                  else
                  {
                      await CoreMethods.DisplayAlert("LorneFen", $"Not available for this dealer.", "Dismiss");
                  }
                  tcs?.SetResult(true);
              });


        private bool _hasCompanyInformation;
        public bool HasCompanyInformation
        {
            get => _hasCompanyInformation;
            private set
            {
                if (_hasCompanyInformation == value)
                {
                    return;
                }
                _hasCompanyInformation = value;
                OnPropertyChanged(nameof(HasCompanyInformation));
            }
        }
    }
}
