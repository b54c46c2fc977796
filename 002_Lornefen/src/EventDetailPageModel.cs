/*
 * Shows a single event passed in through Init. ViewIsAppearing wraps the event's HTML body in a
 * styled page, assigns it to the WebView (which must already be set) and sets HasEventInfo. Each
 * command property builds a new FreshAwaitCommand on every read. The tab commands replace the
 * app's main page with a new navigation container, while search and camera push modal pages. The
 * contact commands read the current Event when they run and open the dialer, map, mail composer or
 * browser, showing an alert when the needed field is blank.
 */
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Web;

namespace Lornefen
{
    public class EventDetailPageModel : BasePageModel
    {

        readonly IDealersProcessor _dealersProcessor;
        public EventDetailPageModel(IDealersProcessor dealersProcessor)
        {
            _dealersProcessor = dealersProcessor;
        }

        private Event _event;

        public Event Event
        {
            get => _event;
            set
            {
                // Assigning the same instance again is ignored, so no change notifications fire.
                if (object.Equals(_event, value))
                {
                    return;
                }
                _event = value;
                // Notifying OnPhoneTapped makes bindings re-read that getter, which returns a new
                // command, alongside the Event notification itself.
                OnPropertyChanged(nameof(OnPhoneTapped));
                OnPropertyChanged(nameof(Event));
            }
        }

        public override void Init(object initData)
        {
            base.Init(initData);
            // Init data that is not an Event leaves Event as it was.
            if (initData is Event evnt)
            {
                Event = evnt;
            }
        }

        private WebView _webView;
        /// <summary>
        /// Gets or sets the web view.
        /// </summary>
        public WebView WebView
        {
            get => _webView;
            // The setter is internal, so only code in this assembly, such as the page, can supply
            // the control that the HTML is rendered into.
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

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // Backslashes are stripped before the blank test, so a body made only of backslashes
            // counts as empty. The length check is made on the unstripped body, which must be
            // longer than 11 characters.
            HasEventInfo = !string.IsNullOrWhiteSpace(Event.EventBody?.Replace("\\", string.Empty)) && Event.EventBody.Length > 11;
            _ = DeviceDisplay.MainDisplayInfo.Width;
            // The body goes inside a body tag with fixed colours, font, size and line height, plus
            // a viewport meta tag and a list style. Backslashes are removed, and each "<img " gets
            // a full-width style so images scale to the view's width.
            HtmlWebViewSource htmlSource = new HtmlWebViewSource
            {
                Html = "<body style='background-color: #fff;color: #1E134E !important;font-size: 15px !important;text-align: left;line-height: 1.3;font-family: Arial, sans-serif;'><meta name='viewport' content='width=device-width,initial-scale=1,maximum-scale=1'/><style>ul {padding: 0;list-style-type: circle;}</style>" + Event.EventBody?.Replace("\\", string.Empty)?.Replace("<img ", "<img  style='width: 100%;' ") + "</body>"
            };

            // WebView must already be set when the page appears; this assignment makes the control
            // render the new HTML.
            WebView.Source = htmlSource;
        }


        public FreshAwaitCommand OnValuesButtonTapped
        {
            get =>
               new FreshAwaitCommand((tcs) =>
               {
                   // The current navigation stack is dropped: a new navigation container rooted at
                   // the resolved page becomes the main page. The other tab commands below follow
                   // the same pattern.
                   Application.Current.MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<ValuesPageModel>());
                   // Completing the task marks the awaited command as finished.
                   tcs?.SetResult(true);
               });
        }


        public FreshAwaitCommand OnEventsButtonTapped
        {
            get =>
               new FreshAwaitCommand((tcs) =>
               {
                   Application.Current.MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<EventsPageModel>());
                   tcs?.SetResult(true);
               });
        }

        public FreshAwaitCommand OnNewsButtonTapped
        {
            get =>
               new FreshAwaitCommand((tcs) =>
               {
                   Application.Current.MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<NewsPageModel>());
                   tcs?.SetResult(true);
               });
        }

        public FreshAwaitCommand OnMoreButtonTapped
        {
            get =>
               new FreshAwaitCommand((tcs) =>
               {
                   Application.Current.MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MorePageModel>());
                   tcs?.SetResult(true);
               });
        }

        public FreshAwaitCommand OnSearchTapped
        {
            get =>
               new FreshAwaitCommand(async (par, tcs) =>
               {
                   // The search page is pushed modally with animation and receives no init data.
                   await CoreMethods.PushPageModel<SearchPageModel>(null, true, true);
                   tcs?.SetResult(true);
               });
        }

        public FreshAwaitCommand OnCameraTapped
        {
            get =>
               new FreshAwaitCommand(async (par, tcs) =>
               {
                   await CoreMethods.PushPageModel<CameraPageModel>(null, true, true);
                   tcs?.SetResult(true);
               });
        }

        /// <summary>
        /// Gets the command to trigger a phone call request.
        /// </summary>
        public FreshAwaitCommand OnPhoneTapped =>
            new FreshAwaitCommand(async (par, tcs) =>
            {
                // Event is read when the command runs, not when it is created, so the number
                // dialled always matches the current Event. The dialer rejects a blank number, so
                // an event without one gets an alert instead.
                if (!string.IsNullOrWhiteSpace(Event?.ContactPhone))
                {
                    PhoneDialer.Open(Event.ContactPhone);
                }
                else
                {
                    await CoreMethods.DisplayAlert("LorneFen", "No phone number is available for this event.", "Dismiss");
                }
                tcs?.SetResult(true);
            });

        /// <summary>
        /// Gets the command to trigger a map request.
        /// </summary>
        public FreshAwaitCommand OnMapTapped =>
            new FreshAwaitCommand(async (par, tcs) =>
            {
                // Only iOS and Android are handled; on any other platform nothing opens and the
                // command just completes.
                if (Device.RuntimePlatform == "iOS")
                {
                    // The address is URL-encoded so spaces and punctuation stay inside the single
                    // q parameter. iOS opens an Apple Maps web link, and Android opens a geo URI
                    // at 0,0 with the address as the query.
                    await Launcher.OpenAsync("http://maps.apple.com/?q=" + HttpUtility.UrlEncode(Event.DisplayAddress));
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    await Launcher.OpenAsync("geo:0,0?q=" + HttpUtility.UrlEncode(Event.DisplayAddress));
                }
                tcs?.SetResult(true);
            });

        /// <summary>
        /// Gets the command to trigger a email request.
        /// </summary>
        public FreshAwaitCommand OnEmailTapped =>
            new FreshAwaitCommand(async (par, tcs) =>
            {
                // A compose window opens with an empty subject and body and the event's contact
                // email as its only recipient.
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = "",
                    Body = "",
                    To = new System.Collections.Generic.List<string>
                    {
                        Event?.ContactEmail
                    }
                });
                tcs?.SetResult(true);
            });

       
        public FreshAwaitCommand OnSocialIconTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            // The parameter must be a string. The switch recognises "Email" and "Web"; any other
            // value leaves url empty and ends in the generic alert.
            string parStr = (string)par;
            string url = string.Empty;
            switch (parStr)
            {
                case "Email":
                    if (!string.IsNullOrWhiteSpace(Event.ContactEmail))
                    {
                        await Email.ComposeAsync(new EmailMessage
                        {
                            Subject = "",
                            Body = "",
                            To = new System.Collections.Generic.List<string>
                        {
                            Event.ContactEmail
                        }
                        });
                    }
                    else
                    {
                        await CoreMethods.DisplayAlert("LorneFen", "No email address is available for this event.", "Dismiss");
                    }
                    // The Email case completes the command and returns early, skipping the shared
                    // URL handling below.
                    tcs?.SetResult(true);
                    return;
                case "Web":
                    // A missing EventUrl gives null here, which falls through to the alert.
                    url = Event.EventUrl?.ToString();
                    break;
            }
            if (!string.IsNullOrWhiteSpace(url))
            {
                // SystemPreferred lets the platform use its in-app browser where it has one.
                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            }
            else
            {
                await CoreMethods.DisplayAlert("LorneFen", "Not available for this event.", "Dismiss");
            }
            tcs?.SetResult(true);
        });

        private double _imageAspectRatio;
        public double ImageAspectRatio
        {
            get => _imageAspectRatio;
            set
            {
                // Doubles are compared exactly, so setting the same ratio again raises no
                // notification.
                if (_imageAspectRatio == value) return;
                _imageAspectRatio = value;
                OnPropertyChanged(nameof(ImageAspectRatio));
            }
        }

        private bool _hasEventInfo;

        public bool HasEventInfo
        {
            get => _hasEventInfo;
            // Set only by ViewIsAppearing, from the event body test.
            private set
            {
                if (_hasEventInfo == value)
                {
                    return;
                }
                _hasEventInfo = value;
                OnPropertyChanged(nameof(HasEventInfo));
            }
        }

    }
}
