/*
 * Lists events in pages of 25 with sponsor entries mixed in. The first appearance loads the first
 * page and the sponsor list, then inserts sponsors as Event objects flagged IsSponsor.
 * LoadMoreNewsIems appends later pages the same way. SponsorsShown is the shared index of the next
 * sponsor to insert; it wraps back to 0 once all sponsors are used, so sponsors repeat through a
 * long list. Tapping a sponsor opens its web page, tapping an event pushes its detail page, and
 * the tab commands replace the main page with a new navigation container.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public class EventsPageModel : BasePageModel
    {
        readonly IEventProcessor _valuesProcessor;
        readonly IDealersProcessor _dealersProcessor;
        public EventsPageModel(IEventProcessor eventsProcessor, IDealersProcessor dealersProcessor)
        {
            _valuesProcessor = eventsProcessor;
            _dealersProcessor = dealersProcessor;
        }

        /// <summary>
        /// Starts empty rather than null, so ViewIsAppearing can call Any on it before any load.
        /// </summary>
        ObservableCollection<Event> _events = new ObservableCollection<Event>();

        public ObservableCollection<Event> Events
        {
            get => _events;
            set
            {
                if (object.Equals(_events, value))
                {
                    return;
                }
                _events = value;
                OnPropertyChanged(nameof(Events));
            }
        }

        protected override async void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            // The flag is read from device preferences on every appearance and defaults to false.
            IsBetaTester = Preferences.Get("IsBetaTester", false);
            // Data loads only while the list is empty, so returning from a detail page keeps the
            // items already loaded.
            if (!Events.Any())
            {
                await LoadData();
            }
        }

        private async Task LoadData()
        {
            try
            {
                IsBusy = true;
                CheckInternet();
                EventsResponse res = await _valuesProcessor.GetEvents(0, 25);
                SponsorsResponseDto sponsorsResponse = await _dealersProcessor.GetSponsors();
                // A null sponsor list becomes empty, and then the loop inserts nothing.
                Sponsors = sponsorsResponse.Data ?? new List<SponsorDto>();

                var events = res.Data.ToList();

                // The loop starts at 3 and re-reads events.Count on each pass, so items inserted
                // during the loop extend it. With 25 events and 2 sponsors, sponsors go in at
                // indexes 4 and 8. At i = 9 both have been used and 9 > 2 + 6, so SponsorsShown
                // resets and sponsor 0 is inserted again at 12.
                for (int i = 3; i < events.Count; i++)
                {
                    if (Sponsors.Count > SponsorsShown)
                    {
                        if (i % 4 == 0)
                        {
                            var nextNews = Sponsors[SponsorsShown++];
                            events.Insert(i, new Event()
                            {
                                EventName = nextNews.CustomerName,
                                EventImageUrl = nextNews.ImageUrl,
                                IsSponsor = true,
                                SponsorWebUrl = nextNews.DestinationUrl,
                                SponsorText = nextNews.BodyText
                            });
                        }
                    }

                    // Once every sponsor has been used and i passes Sponsors.Count + 6, the index
                    // wraps to 0, so later slots reuse sponsors from the start.
                    if (i > Sponsors.Count + 6 && SponsorsShown >= Sponsors.Count())
                    {
                        SponsorsShown = 0;
                    }
                }
                // The whole collection is replaced at once, raising a single Events change instead
                // of one per item.
                Events = new ObservableCollection<Event>(events);
            }

            catch (System.Exception ex)
            {
                // A failure in either request or while building the list shows the exception
                // message, and Events keeps its previous contents.
                await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
            }

            finally
            {
                IsBusy = false;
            }
        }
        public FreshAwaitCommand LoadMoreNewsIems => new FreshAwaitCommand(async (par, tcs) =>
        {
            try
            {
                CheckInternet();
                // The paging offset counts the real events only, not the inserted sponsor items.
                EventsResponse res = await _valuesProcessor.GetEvents(Events.Count(t => !t.IsSponsor), 25);
                if (res.Data != null && res.Data.Any())
                {
                    foreach (var evn in res.Data)
                    {
                        // Items are appended one at a time to the bound collection, so each
                        // addition reaches the view.
                        Events.Add(evn);

                        // A sponsor follows whenever an added event brings the count to a multiple
                        // of 4. For example, the event that makes the count 28 is followed by a
                        // sponsor, making 29. Sponsors must already hold the list loaded by
                        // LoadData.
                        if (Events.Count % 4 == 0 && Sponsors.Count() > SponsorsShown)
                        {
                            var nextNews = Sponsors[SponsorsShown++];
                            Events.Add(new Event()
                            {
                                EventName = nextNews.CustomerName,
                                EventImageUrl = nextNews.ImageUrl,
                                IsSponsor = true,
                                SponsorWebUrl = nextNews.DestinationUrl,
                                SponsorText = nextNews.BodyText
                            });
                        }

                        // Same wrap rule as in LoadData, but tested against the count of the whole
                        // collection.
                        if (Events.Count > Sponsors.Count + 6 && SponsorsShown >= Sponsors.Count())
                        {
                            SponsorsShown = 0;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
            }
            finally
            {
                IsBusy = false;
                // The task is completed in finally, so the command finishes on success and on
                // error alike.
                tcs?.SetResult(true);
            }
        });

        public FreshAwaitCommand OnItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            Event evn = (Event)par;
            if (evn.IsSponsor)
            {
                // Sponsor items carry their destination URL and open it in the browser instead of
                // a detail page.
                await Browser.OpenAsync(evn.SponsorWebUrl);
            }
            else
            {
                // Events are pushed non-modally with animation, and EventDetailPageModel.Init
                // receives the event.
                await CoreMethods.PushPageModel<EventDetailPageModel>(evn, false, true);
            }
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnValuesButtonTapped
        {
            get =>
               new FreshAwaitCommand((tcs) =>
               {
                   // The navigation stack is replaced: a new container rooted at the resolved page
                   // becomes the main page. The other tab commands below do the same.
                   Application.Current.MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<ValuesPageModel>());
                   tcs?.SetResult(true);
               });
        }


        public FreshAwaitCommand OnDealerButtonTapped
        {
            get =>
               new FreshAwaitCommand((tcs) =>
               {
                   Application.Current.MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<DealersPageModel>());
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

        public FreshAwaitCommand OnSearchTapped
        {
            get =>
               new FreshAwaitCommand(async (par, tcs) =>
               {
                   await CoreMethods.PushPageModel<EventSearchPageModel>(null, true, true);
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

        public FreshAwaitCommand OnMoreButtonTapped
        {
            get =>
               new FreshAwaitCommand((tcs) =>
               {
                   Application.Current.MainPage = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MorePageModel>());
                   tcs?.SetResult(true);
               });
        }

        /// <summary>
        /// Index into Sponsors of the next sponsor to insert; it persists across LoadData and every
        /// later page.
        /// </summary>
        private int _sponsorsShown;

        public int SponsorsShown
        {
            get => _sponsorsShown;
            private set
            {
                if (_sponsorsShown == value)
                {
                    return;
                }
                _sponsorsShown = value;
                OnPropertyChanged(nameof(SponsorsShown));
            }
        }

        /// <summary>
        /// Filled by LoadData and read by both insertion loops.
        /// </summary>
        private List<SponsorDto> _sponsors;

        public List<SponsorDto> Sponsors
        {
            get => _sponsors;
            private set
            {
                if (object.Equals(_sponsors, value))
                {
                    return;
                }
                _sponsors = value;
                OnPropertyChanged(nameof(Sponsors));
            }
        }
    }
}
