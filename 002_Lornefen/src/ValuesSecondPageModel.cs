/*
 * Backs a two-level browse screen: a row of catalog categories, the groups of the selected
 * catalog, and a series list for the selected group with sponsor entries mixed in. Init takes
 * either a ready tuple of catalog and group items or a Breadcrumb, and ViewIsAppearing either
 * reshapes the group names already held or loads catalog and groups from the values processor.
 * Each appearance then refreshes snap prices, fetches series for the selected group through
 * getSeriesWithSponsors and scrolls the page to the selected items. Sponsors are fetched on first
 * need and kept in _sponsors for later group taps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using FreshMvvm;
using Lornefen.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using CatalogItem = Lornefen.Models.CatalogItem;
using GroupItem = Lornefen.Models.GroupItem;
using SeriesItem = DataAccess.Models.SeriesItem;
using SnapPricesResponse = DataAccess.Models.SnapPricesResponse;
using SponsorsResponseDto = DataAccess.Models.SponsorsResponseDto;
using RootResp = DataAccess.Models.RootResp;


namespace Lornefen
{
    public class ValuesSecondPageModel : BasePageModel
    {
       
        private DataAccess.BusinessLogic.IValuesProcessor _valuesProcessor;
        private DataAccess.BusinessLogic.IDealersProcessor _dealersProcessor;
        /// <summary>
        /// Null means sponsors have not been requested yet. Once it is non-null it is never
        /// requested again, even if it is still empty.
        /// </summary>
        private List<DataAccess.Models.SponsorDto> _sponsors;
        private SnapPrices _snapPrices;

        public SnapPrices SnapPrices
        {
            get => _snapPrices;
            set
            {
                if (Equals(_snapPrices, value))
                    return;

                _snapPrices = value;
                OnPropertyChanged("SnapPrices");
            }
        }

        private IEnumerable<CatalogItem> _catalogItems;

        /// <summary>
        /// Also raises SelectedCategoryName, because that getter reads the selected item from this
        /// collection.
        /// </summary>
        public IEnumerable<CatalogItem> CatalogItems
        {
            get => _catalogItems;
            set
            {
                if (Equals(_catalogItems, value))
                    return;

                _catalogItems = value;
                OnPropertyChanged("SelectedCategoryName");
                OnPropertyChanged("CatalogItems");
            }
        }
        

        private List<GroupItem> _groupItems;

        /// <summary>
        /// Also raises SelectedGroupName, because that getter reads the selected item from this
        /// list.
        /// </summary>
        public List<GroupItem> GroupItems
        {
            get => _groupItems;
            set
            {
                if (Equals(_groupItems, value))
                    return;

                _groupItems = value;
                OnPropertyChanged("SelectedGroupName");
                OnPropertyChanged("GroupItems");
            }
        }
        private List<SeriesItem> _seriesItems;
        public List<SeriesItem> SeriesItems
        {
            get => _seriesItems;
            set
            {
                if (Equals(_seriesItems, value))
                    return;

                _seriesItems = value;
                OnPropertyChanged("SeriesItems");
            }
        }

        public ValuesSecondPageModel(DataAccess.BusinessLogic.IValuesProcessor valuesProcessor, DataAccess.BusinessLogic.IDealersProcessor dealersProcessor)
        {
            _valuesProcessor = valuesProcessor;
            _dealersProcessor = dealersProcessor;
        }

        public override void Init(object initData)
        {
            base.Init(initData);

            // Groups are copied into a List so they can be assigned to GroupItems; catalog items
            // are kept as passed. Any other initData leaves both collections and Breadcrumb null.
            if (initData is Tuple<IEnumerable<CatalogItem>, IEnumerable<GroupItem>> t)
            {
                GroupItems = t.Item2.ToList();
                CatalogItems = t.Item1;
            }
            else if (initData is Breadcrumb b)
            {
                Breadcrumb = b;
            }

        }

        /// <summary>
        /// Builds catalog and group lists from the breadcrumb: fetches snap prices and the full
        /// catalog, maps each item with the App's mapper, marks the breadcrumb's catalog, then
        /// fetches and marks that catalog's groups. Any failure is shown as an alert, and IsBusy is
        /// cleared on every path.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                CheckInternet();

                SnapPricesResponse response = await _valuesProcessor.GetSnapPrices();

                SnapPrices = ((App)Xamarin.Forms.Application.Current).Mapper.Map<Models.SnapPrices>(response);

                DataAccess.Models.ArrayResponse<DataAccess.Models.CatalogItem> catalogProgram = await _valuesProcessor.GetCatalog();

                List<Models.CatalogItem> items = new List<Models.CatalogItem>();

                foreach (var element in catalogProgram.Data)
                {
                    items.Add(((App)Xamarin.Forms.Application.Current).Mapper.Map<Models.CatalogItem>(element));
                }

                // First throws if no catalog has the breadcrumb's CatalogId. The catch turns that
                // into an alert and leaves CatalogItems and GroupItems unset.
                items.First(t => t.Id == Breadcrumb.CatalogId).IsSelected = true;

                CatalogItems = items;

                DataAccess.Models.ArrayResponse<DataAccess.Models.GroupItem> resp = await _valuesProcessor.GetGroups(Breadcrumb.CatalogId);

                // If cancellation was requested while the group request ran, returns before
                // setting GroupItems; the finally still clears IsBusy.
                if (Cts.IsCancellationRequested)
                    return;

                List<GroupItem> groupItems = new List<GroupItem>();

                foreach (var element in resp.Data)
                {
                    groupItems.Add(((App)Xamarin.Forms.Application.Current).Mapper.Map<Models.GroupItem>(element));
                }


                // Unlike the catalog, a missing group id is allowed. Then no group is selected, so
                // ViewIsAppearing fetches no series.
                if (groupItems.Any(t => t.Id == Breadcrumb.GroupId))
                {
                    groupItems.First(t => t.Id == Breadcrumb.GroupId).IsSelected = true;
                }
                GroupItems = groupItems;
            }
            catch (Exception e)
            {
                await CoreMethods.DisplayAlert("Something went wrong!", e.Message, "Dismiss");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns the series of a group with one sponsor row after the series at index 4 and after
        /// every seventh one after that, up to index 46. A list of four or fewer gets its sponsor
        /// after its last series. Each slot takes the next sponsor until they run out. Example: 12
        /// series and 3 sponsors give sponsor 0 after index 4 and sponsor 1 after index 11, 14 rows
        /// in all, with sponsor 2 unused. 3 series give one sponsor after index 2.
        /// </summary>
        private async Task<List<SeriesItem>> getSeriesWithSponsors(int item_id)
        {
            List<SeriesItem> series_items = new List<SeriesItem>();
            List<SeriesItem> series_data = new List<SeriesItem>();

            CheckInternet();

            if (_sponsors == null)
            {
                 // Assigned before the request, so a response with no data leaves an empty list
                 // here rather than null.
                 _sponsors = new List<DataAccess.Models.SponsorDto>();

                SponsorsResponseDto sponsorResponse = await _dealersProcessor.GetSponsors();

                if (sponsorResponse.Data.Any())
                {
                    _sponsors = sponsorResponse.Data;
                }

             }
            
            RootResp response =  await _valuesProcessor.GetSeries(item_id);

            // A null or empty Data leaves series_data empty, so the loop below never reads
            // response.Data.Count.
            if (response.Data != null && response.Data.Any())
            {
                series_data = response.Data;
            }


            int sponsorIndex = 0;

            for (int i = 0; i < series_data.Count(); i++)
            {
                var item = series_data.ElementAt(i);

                series_items.Add(item);

                
                if ((response.Data.Count <= 4 && i == response.Data.Count - 1) ||
                    i == 4 || i == 11 || i == 18 || i == 25 || i == 32 ||
                    i == 39 || i == 46)
                {
                    if (_sponsors.Any() && sponsorIndex < _sponsors.Count)
                    {
                        series_items.Add(new SeriesItem()
                        {
                            DisplayName = _sponsors[sponsorIndex].Title, IsSponsor = true,
                            SponsorLogo = _sponsors[sponsorIndex].ImageUrl,
                            SponsorWebUrl = _sponsors[sponsorIndex].DestinationUrl
                        });

                        sponsorIndex++;
                    }
                }
            }

            return series_items;
        }

        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            IsBetaTester = Preferences.Get("IsBetaTester", false);

            // Names are reshaped only when GroupItems already exist. After a first appearance that
            // loads data through LoadData, the names stay as received until the next appearance.
            if (GroupItems != null)
            {
                foreach (GroupItem groupItem in GroupItems)
                {
                    // Names reshaped on an earlier appearance (they end with a line break) stay as
                    // they are.
                    if (groupItem.DisplayName.EndsWith(Environment.NewLine))
                        continue;
                    string[] splitArray = groupItem.DisplayName.Split(' ');
                    
                    var builder = new System.Text.StringBuilder(string.Empty);
                    for (int j = 0; j < splitArray.Length; j++)
                    {
                        string text = splitArray[j];
                        // "&" or "-" ends the name only when it is the third word. "United States
                        // - Commemoratives" becomes "United" and "States" on two lines, while an
                        // "&" in second place is kept.
                        if ((text == "&" || text == "-") && j == 2)
                            break;
                        // Words longer than 13 characters are cut and marked. "Commemoratives" (14
                        // characters) becomes "Commemorative...".
                        var word = text.Substring(0, Math.Min(13, text.Length));
                        
                        if (text.Length > 13)
                        {
                            word += "...";
                        }
                        
                        // AppendLine ends every word, including the last, with
                        // Environment.NewLine. That trailing line break is what the EndsWith check
                        // above uses to skip names already reshaped.
                        builder.AppendLine(word);
                    }

                    groupItem.DisplayName = builder.ToString();
                }

            }
            else if (Breadcrumb != null)
            {
                await LoadData();
            }

            try
            {
                CheckInternet();

                SnapPricesResponse response = await _valuesProcessor.GetSnapPrices();

                SnapPrices = ((App)Xamarin.Forms.Application.Current).Mapper.Map<Models.SnapPrices>(response);


                // If neither Init path nor LoadData has set GroupItems, this call throws and the
                // catch shows the alert.
                GroupItem item =  GroupItems.FirstOrDefault(t => t.IsSelected);
                
                if ( item != null)
                {
                    // Without a selected group, SeriesItems keeps whatever it held before.
                    SeriesItems = await getSeriesWithSponsors(item.Id);
                }

                // Runs after the lists are set, so the page can center the selected catalog and
                // group items.
                AutoScrollItems();


            }
            catch (Exception exception)
            {
                await CoreMethods.DisplayAlert("Something went wrong!", exception.Message, "Dismiss");
            }
        }

        private void AutoScrollItems()
        {
            if (GroupItems != null)
            {
                if (GroupItems.Any(t => t.IsSelected))
                {
                    ((ValuesSecondPage)CurrentPage).ScrollGroupItemToCenter(GroupItems.First(t => t.IsSelected));
                }
            }

            if (CatalogItems != null)
            {
                if (CatalogItems.Any(t => t.IsSelected))
                {
                    ((ValuesSecondPage)CurrentPage).ScrollCatalogItemToCenter(CatalogItems.First(t => t.IsSelected));
                }
            }
        }

        /// <summary>
        /// Each get creates a new command. The tapped catalog id is stored in Preferences under
        /// "PreselectedCatalogItem" for the page pushed in a new navigation stack.
        /// </summary>
        public FreshAwaitCommand OnCatItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (CatalogItem)par;

            Xamarin.Essentials.Preferences.Set("PreselectedCatalogItem", item.Id);
            await CoreMethods.PushPageModelWithNewNavigation<ValuesPageModel>(null, false);
            tcs?.SetResult(true);
        });

        public string SelectedCategoryName
        {
            get
            {
                var ret = "";
                if (CatalogItems != null)
                {
                    if (CatalogItems.Any(t => t.IsSelected))
                    {
                        ret = CatalogItems.First(t => t.IsSelected).DisplayName;
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Uses GroupName, not DisplayName, so the line breaks added in ViewIsAppearing never
        /// appear here.
        /// </summary>
        public string SelectedGroupName
        {
            get
            {
                var ret = "";
                if (GroupItems != null)
                {
                    if (GroupItems.Any(t => t.IsSelected))
                    {
                        ret = GroupItems.First(t => t.IsSelected).GroupName + ": ";
                    }
                }

                return ret;
            }
        }

        public FreshAwaitCommand OnGroupItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (GroupItem)par;

            // Only the first selected group is cleared. This matches the single selection that
            // LoadData and this command keep.
            if (GroupItems.Any(t => t.IsSelected))
                GroupItems.First(t => t.IsSelected).IsSelected = false;


            item.IsSelected = true;

            try
            {
                SeriesItems = await getSeriesWithSponsors(item.Id);
            }
            catch (Exception e)
            {
                await CoreMethods.DisplayAlert("Something went wrong!", e.Message, "Dismiss");
            }
            finally
            {
                // The command is completed even when the series fetch fails. SelectedGroupName is
                // raised afterwards, so the header still follows the new selection.
                tcs?.SetResult(true);
            }

            RaisePropertyChanged("SelectedGroupName");

        });

        /// <summary>
        /// Pops this page without a modal pop.
        /// </summary>
        public FreshAwaitCommand OnResetButtonTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PopPageModel(false, true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnSeriesItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (DataAccess.Models.SeriesItem)par;

            // Sponsor rows built in getSeriesWithSponsors carry only display and link fields, so
            // they open the sponsor link instead of navigating.
            if (item.IsSponsor)
            {
                await Browser.OpenAsync(item.SponsorWebUrl);
            }
            else
            {
                // Copies the series item's catalog, group and series ids and names into a
                // Breadcrumb for the results page, which is pushed modally.
                var breadcrumb = new Breadcrumb
                {
                    CatalogId = item.XCatalogId,
                    CatalogName = item.CatalogName,
                    SeriesName = item.Name,
                    SeriesId = item.Id,
                    GroupName = item.GroupName,
                    GroupId = item.GroupId
                };
                await CoreMethods.PushPageModel<SeriesResultsPageModel>(breadcrumb, true, true);
            }


            tcs?.SetResult(true);

        });

        public FreshAwaitCommand OnSnapPriceTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PushPageModel<SpotPricesPageModel>(null, false, true);
            tcs?.SetResult(true);
        });


        public FreshAwaitCommand OnSearchTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PushPageModel<SearchPageModel>(null, true, true);
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnCameraTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PushPageModel<CameraPageModel>(null, true, true);
            tcs?.SetResult(true);
        });

        /// <summary>
        /// Replaces the application's main page with a new navigation container rooted at the
        /// events page model. The current navigation stack is dropped instead of pushed onto. The
        /// dealers, news and more commands below do the same for their pages.
        /// </summary>
        public FreshAwaitCommand OnEventsButtonTapped => new FreshAwaitCommand(tcs =>
        {
            var navigationContainer = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<EventsPageModel>());
            Xamarin.Forms.Application.Current.MainPage = navigationContainer;
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnDealerButtonTapped => new FreshAwaitCommand(tcs =>
        {
            var navigationContainer = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<DealersPageModel>());
            Xamarin.Forms.Application.Current.MainPage = navigationContainer;
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnNewsButtonTapped => new FreshAwaitCommand(tcs =>
        {
            var navigationContainer = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<NewsPageModel>());
            Xamarin.Forms.Application.Current.MainPage = navigationContainer;
            tcs?.SetResult(true);
        });

        public FreshAwaitCommand OnMoreButtonTapped => new FreshAwaitCommand(tcs =>
        {
            var navigationContainer = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<MorePageModel>());
            Xamarin.Forms.Application.Current.MainPage = navigationContainer;
            tcs?.SetResult(true);
        });

        private Breadcrumb _breadcrumb;

        /// <summary>
        /// Set only from Init. The non-null check in ViewIsAppearing relies on it to decide whether
        /// LoadData runs.
        /// </summary>
        public Breadcrumb Breadcrumb
        {
            get => _breadcrumb;
            private set
            {
                if (Equals(_breadcrumb, value))
                    return;

                _breadcrumb = value;
                OnPropertyChanged("Breadcrumb");
            }
        }
    }
}
