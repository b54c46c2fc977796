/*
 * Drives the main values page: on appearing it loads spot prices, the catalog and the groups of
 * the selected catalog entry, mixing sponsor rows into the groups, and it routes taps to other
 * pages. A login deep link saved in preferences is read once in the constructor into RedirectData.
 * While that is set, ViewIsAppearing skips loading and OnViewAppeared either pushes the target
 * page or loads the data. Catalog selection lives in the IsSelected flag on the items, and
 * SelectedCategoryName is derived from that flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Newtonsoft.Json;
using Plugin.StoreReview;
using Xamarin.Essentials;
using Xamarin.Forms;
using CatalogItem = Lornefen.Models.CatalogItem;
using GroupItem = Lornefen.Models.GroupItem;

namespace Lornefen
{
    public class ValuesPageModel : BasePageModel
    {
        private IValuesProcessor _valuesProcessor;
        private IDealersProcessor _dealersProcessor;
        /// <summary>
        /// Null until the first group load, then reused by every later group load of this instance.
        /// </summary>
        private List<SponsorDto> _sponsors;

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
                OnPropertyChanged();
            }
        }

        private IEnumerable<CatalogItem> _catalogItems;
        public IEnumerable<CatalogItem> CatalogItems
        {
            get => _catalogItems;
            set
            {
                if (object.Equals(_catalogItems, value))
                {
                    return;
                }

                _catalogItems = value;
                // SelectedCategoryName is computed from CatalogItems, so it is notified together
                // with it.
                OnPropertyChanged(nameof(SelectedCategoryName));
                OnPropertyChanged();
            }
        }

        private IEnumerable<GroupItem> _groupItems;
        public IEnumerable<GroupItem> GroupItems
        {
            get => _groupItems;
            set
            {
                if (object.Equals(_groupItems, value))
                {
                    return;
                }

                _groupItems = value;
                OnPropertyChanged();
            }
        }

        public ValuesPageModel(IValuesProcessor valuesProcessor, IDealersProcessor dealersProcessor)
        {
            _valuesProcessor = valuesProcessor;
            _dealersProcessor = dealersProcessor;

            string loginDeepLinkPrefJson = Preferences.Get("login-deeplink", string.Empty);
            // The link is removed as soon as it is read, so only the first page model built after
            // it was saved sees it.
            Preferences.Remove("login-deeplink");

            if (!String.IsNullOrEmpty(loginDeepLinkPrefJson))
            {
                // OnViewAppeared reads two keys from this dictionary: DestinationPageModel, and
                // InitData, which is a JSON string for a Breadcrumb.
                RedirectData = JsonConvert.DeserializeObject<Dictionary<string, Object>>(loginDeepLinkPrefJson);
            }
        }

        public override void Init(object initData)
        {
            // Only a CatalogItem is kept; other init data leaves the current preselection
            // unchanged.
            if (initData is CatalogItem catalogItem)
            {
                PreselectedCatalogItem = catalogItem;
            }
        }

        /// <summary>
        /// Does nothing when no redirect is pending, because ViewIsAppearing has then already
        /// started the load.
        /// </summary>
        internal async Task OnViewAppeared()
        {
            if (RedirectData != null)
            {
                // Both branches clear RedirectData before pushing, so returning to this page does
                // not follow the same link twice. Any other destination is dropped and the page
                // loads its own data.
                if ((string)RedirectData["DestinationPageModel"] == nameof(EntryPriceDataPageModel))
                {
                    // InitData is JSON inside the JSON, so it is deserialized a second time into
                    // the Breadcrumb that the target page receives.
                    Breadcrumb bc = JsonConvert.DeserializeObject<Breadcrumb>((string)RedirectData["InitData"]);
                    RedirectData = null;
                    await CoreMethods.PushPageModel<EntryPriceDataPageModel>(bc, false, true);
                }
                else if ((string)RedirectData["DestinationPageModel"] == nameof(DetailMainPageModel))
                {
                    Breadcrumb bc = JsonConvert.DeserializeObject<Breadcrumb>((string)RedirectData["InitData"]);
                    RedirectData = null;
                    await CoreMethods.PushPageModel<DetailMainPageModel>(bc, false, true);
                }
                else
                {
                    RedirectData = null;
                    await LoadData();
                }
            }
        }

        protected override async void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            IsBetaTester = Preferences.Get("IsBetaTester", false);            
            SelectedPage = "values";
            // IsBusy is cleared in the finally block of LoadData.
            IsBusy = true;

            // While a redirect is pending the data load is skipped, since OnViewAppeared will
            // navigate away (or load the data for a destination it does not know).
            if (RedirectData == null) {
                await LoadData();
            }
        }

        private async Task<List<GroupItem>> getGroupsWithSponsors(long cat_num)
        {
            List<GroupItem> group_items = new List<GroupItem>();
            CheckInternet();

            if (_sponsors == null)
            {
                // The empty list is assigned before the request, so the null check passes only
                // once, and a response with no data keeps the list empty.
                _sponsors = new List<SponsorDto>();

                SponsorsResponseDto response = await _dealersProcessor.GetSponsors();
                if (response.Data.Any())
                {
                    _sponsors = response.Data;
                }
            }

            var groups = await _valuesProcessor.GetGroups(cat_num);

            int sponsorIndex = 0;
            // After each group at index 4, 11, 18, 25, 32, 39 or 46 (every seventh, starting with
            // the fifth), the next unused sponsor is inserted. For example, 12 groups and 3
            // sponsors give groups 0–4, sponsor 0, groups 5–11, sponsor 1, and the third sponsor
            // goes unused.
            for (int i = 0; i < groups.Data.Count(); i++)
            {
                DataAccess.Models.GroupItem group = groups.Data.ElementAt(i);

                group_items.Add(((App)Application.Current).Mapper.Map<GroupItem>(group));

                switch (i)
                {
                    case 4:
                    case 11:
                    case 18:
                    case 25:
                    case 32:
                    case 39:
                    case 46:
                        if (_sponsors.Any() && sponsorIndex < _sponsors.Count)
                        {
                            // Sponsor rows reuse GroupItem with IsSponsor set; a tap on one opens
                            // SponsorWebUrl instead of navigating.
                            group_items.Add(new GroupItem()
                            {
                                DisplayName = _sponsors[sponsorIndex].Title,
                                IsSponsor = true,
                                SponsorLogo = _sponsors[sponsorIndex].ImageUrl,
                                SponsorWebUrl = _sponsors[sponsorIndex].DestinationUrl
                            });

                            sponsorIndex++;
                        }
                        break;
                }
            }

            return group_items;
        }

        private async Task LoadData()
        {
            try
            {
                CheckInternet();
                SnapPricesResponse sp = await _valuesProcessor.GetSnapPrices();
                // Spot prices are published before the catalog request, so they can show even if a
                // later step throws.
                SnapPrices = ((App)Application.Current).Mapper.Map<SnapPrices>(sp);

                var cat_nums = await _valuesProcessor.GetCatalog();

                // On cancellation, CatalogItems and GroupItems keep their previous values, but the
                // finally block still clears IsBusy.
                if (Cts.IsCancellationRequested)
                {
                    return;
                }

                List<CatalogItem> catalogItems = new List<CatalogItem>();
                foreach (DataAccess.Models.CatalogItem cat_num in cat_nums.Data)
                {
                    catalogItems.Add(((App)Application.Current).Mapper.Map<CatalogItem>(cat_num));
                }

                // A preselected id kept in preferences wins over the init value and is used only
                // once: it is removed first, so an id that is not in the catalog throws (the catch
                // shows it as an alert) on this load only.
                long preSelectedId = Preferences.Get("PreselectedCatalogItem", -1L);
                if (preSelectedId != -1)
                {
                    Preferences.Remove("PreselectedCatalogItem");
                    catalogItems.First(t => t.Id == preSelectedId).IsSelected = true;
                }
                else if (PreselectedCatalogItem != null)
                {
                    catalogItems.First(t => t.Id == PreselectedCatalogItem.Id).IsSelected = true;
                }
                else
                {
                    // With neither source set, the first entry is selected; an empty catalog makes
                    // First throw, and the catch shows that as an alert.
                    catalogItems.First().IsSelected = true;
                }

                CatalogItems = catalogItems;

                // Groups are loaded for whichever item now carries the selection flag.
                var group_items = await getGroupsWithSponsors(catalogItems.First(t => t.IsSelected).Id);
                GroupItems = group_items;

                // The preselected item is cleared only after scrolling, so a load with no page
                // attached keeps it for the next load.
                if (CurrentPage != null)
                {
                    ((ValuesPage)CurrentPage).ScrollToCatalogItem(CatalogItems.First(t => t.IsSelected));
                    PreselectedCatalogItem = null;
                    ((ValuesPage)CurrentPage).DataLoaded();
                }

                // The review prompt is requested on iOS only, when the "launches" preference is
                // above 3, and on every load that meets this test.
                if (Preferences.Get("launches", 0) > 3 && Device.RuntimePlatform == "iOS")
                {
                    await CrossStoreReview.Current.RequestReview(false);
                }
            }
            catch (Exception e)
            {
                // Any failure in requests, mapping or catalog lookup is shown as an alert with the
                // exception message instead of propagating.
                await CoreMethods.DisplayAlert("Something went wrong!", e.Message, "Dismiss");
            }
            finally
            {
                IsBusy = false;
            }
        }

        public string SelectedCategoryName {
            get {
                // Returns an empty string when nothing is loaded or selected; otherwise it returns
                // the selected item's name plus ": ", so an item named X gives "X: ".
                string title = "";
                if (CatalogItems != null)
                {
                    if (CatalogItems.Any(t => t.IsSelected) == true)
                    {
                        title = CatalogItems.First(t => t.IsSelected).DisplayName + ": ";
                    }
                }
                return title;
            }
        }

        public FreshAwaitCommand OnCatItemTapped {
            get {
                // Each read of this property builds a new command object.
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    CatalogItem newSelection = (CatalogItem)par;

                    try
                    {
                        // The old flag is cleared before the new one is set, so only the tapped
                        // item stays selected; tapping the already selected item just reloads its
                        // groups.
                        if (CatalogItems.Any(t => t.IsSelected))
                        {
                            CatalogItems.First(t => t.IsSelected).IsSelected = false;
                        }

                        newSelection.IsSelected = true;

                        var group_items = await getGroupsWithSponsors(newSelection.Id);
                        GroupItems = group_items;
                    }
                    catch (Exception ex)
                    {
                        await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
                    }
                    finally
                    {
                        // tcs is completed even when loading fails, which releases whoever awaits
                        // the command; the name notification runs after that.
                        tcs?.SetResult(true);
                    }

                    // Needed because selection only flips flags on existing items without
                    // replacing CatalogItems, so the CatalogItems setter never raises this
                    // notification.
                    RaisePropertyChanged(nameof(SelectedCategoryName));
                });
            }
        }

        public FreshAwaitCommand OnGroupItemTapped {
            get {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    GroupItem gi = (GroupItem)par;
                    if (gi.IsSponsor)
                    {
                        // Sponsor taps open the URL and leave the group selection as it is.
                        await Browser.OpenAsync(gi.SponsorWebUrl);
                    }
                    else
                    {
                        if (GroupItems.Any(t => t.IsSelected))
                        {
                            GroupItems.First(t => t.IsSelected).IsSelected = false;
                        }

                        // The next page receives the full catalog and only the real groups; tmp
                        // holds the same objects, so the flag set on gi after filtering still
                        // shows there.
                        var tmp = GroupItems.Where(t => !t.IsSponsor).ToList();
                        gi.IsSelected = true;

                        // Pushed without modal presentation and without animation.
                        await CoreMethods.PushPageModel<ValuesSecondPageModel>(
                            new Tuple<IEnumerable<CatalogItem>, IEnumerable<GroupItem>>(
                                CatalogItems,
                                tmp
                            ),
                            false,
                            false
                        );
                    }

                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnSnapPriceTapped {
            get {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    await CoreMethods.PushPageModel<SpotPricesPageModel>();
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnSearchTapped {
            get {
                return new FreshAwaitCommand(async (par, tcs) => {
                    // Search and camera pages are pushed modally, with animation, and with no init
                    // data.
                    await CoreMethods.PushPageModel<SearchPageModel>(null, true, true);
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnCameraTapped {
            get {
                return new FreshAwaitCommand(async (par, tcs) => {
                    await CoreMethods.PushPageModel<CameraPageModel>(null, true, true);
                    tcs?.SetResult(true);
                });
            }
        }

        /// <summary>
        /// Filled only from the login deep link in the constructor, and cleared before any
        /// navigation it triggers.
        /// </summary>
        private Dictionary<string, Object> _redirectData;
        public Dictionary<string, Object> RedirectData
        {
            get => _redirectData;
            set
            {
                if (object.Equals(_redirectData, value))
                {
                    return;
                }

                _redirectData = value;
                OnPropertyChanged();
            }
        }

        private CatalogItem _preselectedCatalogItem;
        /// <summary>
        /// The private setter means the value comes from Init and is cleared by LoadData once the
        /// page has scrolled to it.
        /// </summary>
        public CatalogItem PreselectedCatalogItem
        {
            get => _preselectedCatalogItem;
            private set {
                if (object.Equals(_preselectedCatalogItem, value))
                {
                    return;
                }

                _preselectedCatalogItem = value;
                OnPropertyChanged();
            }
        }
    }
}
