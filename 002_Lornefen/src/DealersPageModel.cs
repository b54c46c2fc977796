/*
 * Keeps the dealer list for the dealers page, with sponsor rows mixed in among the dealers. When
 * the page appears with an empty list, LoadData fetches the first 25 dealers and the sponsor list,
 * then inserts sponsor rows. LoadMoreItems appends further pages and keeps inserting sponsors.
 * Sponsors and SponsorsShown are shared state between the two: SponsorsShown is the index of the
 * next sponsor to show, and it wraps back to zero so sponsors repeat. Tapping a row opens a
 * sponsor's link, or loads full dealer details and pushes the detail page. OnSizeChanged works out
 * the featured badge offsets from the screen width.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public class DealersPageModel : BasePageModel
    {
        private IDealersProcessor _dealersProcessor;

        private SnapPrices _snapPrices;
        public SnapPrices SnapPrices
        {
            get => _snapPrices;
            set
            {
                if (object.Equals(_snapPrices, value))
                {
                    return;
                }
                _snapPrices = value;
                OnPropertyChanged(nameof(SnapPrices));
            }
        }

        private ObservableCollection<Dealer> _dealers = new ObservableCollection<Dealer>();

        public ObservableCollection<Dealer> Dealers
        {
            get => _dealers;
            set
            {
                if (object.Equals(_dealers, value))
                {
                    return;
                }
                _dealers = value;
                OnPropertyChanged(nameof(Dealers));
            }
        }

        public DealersPageModel(IDealersProcessor dealersProcessor)
        {
            _dealersProcessor = dealersProcessor;
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // Read from preferences on every appearance; it defaults to false when nothing is
            // stored.
            IsBetaTester = Preferences.Get("IsBetaTester", false);
            SelectedPage = "dealers";
            // Data is loaded only while the list is empty, so pages added by LoadMoreItems stay
            // when the user comes back from a pushed page.
            if (!Dealers.Any())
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
                var res = await _dealersProcessor.GetDealers(0, 25);
                if (res?.Data != null && res.Data.Any())
                {
                    // Sponsors are fetched only when the first page has dealers. Otherwise
                    // Sponsors stays empty and LoadMoreItems adds no sponsor rows.
                    var sponsorsResponse = await _dealersProcessor.GetSponsors();
                    // A null sponsor list becomes an empty list, so the sponsor checks below never
                    // see null.
                    Sponsors = sponsorsResponse.Data != null ? sponsorsResponse.Data : new List<SponsorDto>();
                    var resData = res.Data.ToList<Dealer>();
                    // The loop runs against the growing list, so each sponsor row it inserts moves
                    // the later dealers along. A sponsor goes in at every index divisible by 4,
                    // starting at 4. This gives 4 dealers, then a sponsor, then every 3 dealers
                    // another sponsor: indices 4, 8, 12 and so on.
                    for (int i = 3; i < resData.Count; i++)
                    {
                        if (Sponsors.Count > SponsorsShown)
                        {
                            if (i % 4 == 0)
                            {
                                SponsorDto sponsor = Sponsors[SponsorsShown++];
                                resData.Insert(i, new Dealer
                                {
                                    Company = sponsor.CustomerName,
                                    AvatarUrl = Uri.TryCreate(sponsor.ImageUrl, UriKind.Absolute, out var image) ? image : null,
                                    IsSponsor = true,
                                    SponsorWebUrl = sponsor.DestinationUrl,
                                    SponsorText = sponsor.BodyText
                                });
                            }
                        }
                        // Once every sponsor has been used and i has passed Sponsors.Count + 6,
                        // the index goes back to 0. With 2 sponsors inserted at 4 and 8, the reset
                        // happens at i = 9, and sponsor 0 is inserted again at 12.
                        if ((i > Sponsors.Count + 6) && (SponsorsShown >= Sponsors.Count()))
                        {
                            SponsorsShown = 0;
                        }
                    }
                    // The whole list is replaced in one step, so the view gets a single change for
                    // the first page.
                    Dealers = new ObservableCollection<Dealer>(resData);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the connectivity check, is shown as an alert with the
                // exception message. IsBusy is cleared either way.
                await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public FreshAwaitCommand LoadMoreItems => new FreshAwaitCommand(async (par, tcs) =>
              {
                  try
                  {
                      CheckInternet();
                      // The offset counts the real dealers only, not the inserted sponsor rows.
                      var res = await _dealersProcessor.GetDealers(Dealers.Count(d => !d.IsSponsor), 25);
                      if (res.Data != null && res.Data.Any())
                      {
                          foreach (var value in res.Data)
                          {
                              Dealers.Add(value);
                              // The check uses the total count, sponsor rows included, so a
                              // sponsor follows whichever dealer brings the list to a multiple of
                              // 4.
                              if (Dealers.Count % 4 == 0 && Sponsors.Count() > SponsorsShown)
                              {
                                  SponsorDto sponsor = Sponsors[SponsorsShown++];
                                  Dealers.Add(new Dealer
                                  {
                                      Company = sponsor.CustomerName,
                                      AvatarUrl = Uri.TryCreate(sponsor.ImageUrl, UriKind.Absolute, out var image) ? image : null,
                                      IsSponsor = true,
                                      SponsorWebUrl = sponsor.DestinationUrl,
                                      SponsorText = sponsor.BodyText
                                  });
                              }
                              // Uses the same wrap rule as LoadData, but compares against the
                              // total list length, so sponsors repeat as pages are added.
                              if ((Dealers.Count > Sponsors.Count + 6) && (SponsorsShown >= Sponsors.Count()))
                              {
                                  SponsorsShown = 0;
                              }
                          }
                      }
                  }
                  catch (Exception ex)
                  {
                      await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
                  }
                  finally
                  {
                      IsBusy = false;
                      tcs?.SetResult(true);
                  }
              });

        public FreshAwaitCommand OnItemTapped => new FreshAwaitCommand(async (par, tcs) =>
              {
                  Dealer d = (Dealer)par;
                  if (d.IsSponsor)
                  {
                      // A sponsor row has no dealer details, so it only opens its destination
                      // link.
                      await Browser.OpenAsync(d.SponsorWebUrl);
                  }
                  else
                  {
                      try
                      {
                          CheckInternet();

                          var res = await _dealersProcessor.GetDealerDetails(d.Id);
                          if (res.Data != null && res.Data.Any())
                          {
                              // Falls back to the tapped row when the details call returns no
                              // data.
                              d = res.Data.FirstOrDefault<Dealer>();
                          }

                          // The dealer is passed as init data, which DealersDetailPageModel.Init
                          // receives.
                          await CoreMethods.PushPageModel<DealersDetailPageModel>(d, false, true);
                      }
                      catch (Exception ex)
                      {
                          await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
                      }
                  }
                  tcs?.SetResult(true);

              });

        public FreshAwaitCommand OnSearchTapped => new FreshAwaitCommand(async (par, tcs) =>
              {
                  await CoreMethods.PushPageModel<DealerSearchPageModel>();
                  tcs?.SetResult(true);
              });

        public FreshAwaitCommand OnCameraTapped => new FreshAwaitCommand(async (par, tcs) =>
              {
                  await CoreMethods.PushPageModel<CameraPageModel>();
                  tcs?.SetResult(true);
              });

        /// <summary>
        /// Filled by LoadData only. LoadMoreItems reads it and never refreshes it.
        /// </summary>
        private List<SponsorDto> _sponsors = new List<SponsorDto>();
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

        private int _sponsorsShown = 0;
        /// <summary>
        /// Index into Sponsors of the next sponsor to insert. It is changed only by the two
        /// loaders.
        /// </summary>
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

        private double _featured_offset = 45;

        /// <summary>
        /// The display width in pixels is divided by density to get device-independent units. A
        /// phone takes 68 off the width. Other devices halve the width after taking off 72, then
        /// take off 36 more. For a 400-unit phone this gives 332, so Y = -((332 - 45 × 1.414) / 2)
        /// / 1.414 ≈ -94.9 and X = 332 - 45 - 94.9 ≈ 192.1.
        /// </summary>
        public void OnSizeChanged()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;

            var widthDp = mainDisplayInfo.Width / mainDisplayInfo.Density;
            var deviceWidth = widthDp;
            var halfScreenWidth = 0.0;
            if (Device.Idiom == TargetIdiom.Phone)
            {
                halfScreenWidth = deviceWidth - 32 - 36;
            }
            else
            {
                halfScreenWidth = (deviceWidth - 32 - 40) / 2;
                halfScreenWidth = halfScreenWidth - 36;
            }
            _featured_translation_y = -((halfScreenWidth - (_featured_offset * 1.414)) / 2) / 1.414;
            _featured_translation_x = halfScreenWidth - _featured_offset + _featured_translation_y;
            _featured_translation_y = _featured_translation_y - 18;

            _featured_translation_y = _featured_translation_y + 18;

            // The translations are plain fields behind read-only properties, so the change has to
            // be raised by hand here.
            OnPropertyChanged(nameof(FeaturedTranslationX));
            OnPropertyChanged(nameof(FeaturedTranslationY));
        }

        private double _featured_translation_x;
        public double FeaturedTranslationX => _featured_translation_x;

        private double _featured_translation_y;

        public double FeaturedTranslationY => _featured_translation_y;
    }
}
