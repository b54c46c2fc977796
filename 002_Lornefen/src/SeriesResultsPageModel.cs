/*
 * Shows the results of one series as a list with sponsor banners mixed in. Init takes the
 * Breadcrumb passed in on navigation, copies its series id and name, and builds the three top tabs
 * from it. Each time the view appears, the results and sponsors are fetched again, unless a list
 * is already loaded and no new Init has run; the "initSeriesId" and "listSeriesId" preferences act
 * as that flag. The commands move to other pages, expand or collapse child rows in place, open
 * sponsor links, and record viewed entries for a signed-in customer. OnSizeChanged and
 * FontSizePrefix work out where the prefix label sits and how large its text is.
 */
using Lornefen.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DataAccess.BusinessLogic;
using Xamarin.Essentials;
using DataAccess.Models;
using FreshMvvm;
using Xamarin.Forms;

namespace Lornefen
{
    public class SeriesResultsPageModel : BasePageModel
    {
        private IValuesProcessor _valuesProcessor;
        private IDealersProcessor _dealersProcessor;
        /// <summary>
        /// Read from preferences on every appearance; OnEntryItemTapped records recently viewed
        /// entries only when it is above 0.
        /// </summary>
        private long custId;
        private int _seriesId;
        public int SeriesId
        {
            get => _seriesId;
            private set
            {
                if (_seriesId == value) return;
                _seriesId = value;
                OnPropertyChanged(nameof(SeriesId));
            }
        }
        private string _seriesName;
        public string SeriesName
        {
            get => _seriesName;
            private set
            {
                if (_seriesName == value) return;
                _seriesName = value;
                OnPropertyChanged(nameof(SeriesName));
            }
        }
        private Breadcrumb _breadCrumb;
        public Breadcrumb Breadcrumb
        {
            get => _breadCrumb;
            private set
            {
                if (Equals(_breadCrumb, value)) return;
                _breadCrumb = value;
                OnPropertyChanged(nameof(Breadcrumb));
            }
        }
        private ObservableCollection<SeriesResult> _seriesResults;
        public ObservableCollection<SeriesResult> SeriesResults
        {
            get => _seriesResults;
            set
            {
                if (Equals(_seriesResults, value)) return;
                _seriesResults = value;
                OnPropertyChanged(nameof(SeriesResults));
            }
        }
        private string _totalResults;
        public string TotalResults
        {
            get => _totalResults;
            set
            {
                if (_totalResults == value) return;
                _totalResults = value;
                OnPropertyChanged(nameof(TotalResults));
            }
        }
        private Dictionary<long, string> _coinDateList;
        public Dictionary<long, string> CoinDateList
        {
            get => _coinDateList;
            private set
            {
                if (Equals(_coinDateList, value)) return;
                _coinDateList = value;
                OnPropertyChanged(nameof(CoinDateList));
            }
        }
        public SeriesResultsPageModel(IValuesProcessor valuesProcessor, IDealersProcessor dealersProcessor)
        {
            _valuesProcessor = valuesProcessor;
            _dealersProcessor = dealersProcessor;
        }
        /// <summary>
        /// A null initData leaves Breadcrumb null. Any object that is not a Breadcrumb makes the
        /// cast throw.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            if (initData == null) return;
            Breadcrumb = (Breadcrumb)initData;
            SeriesId = Breadcrumb.SeriesId;
            // The trailing colon goes only on the displayed name; the Series tab below uses the
            // raw Breadcrumb.SeriesName.
            SeriesName = Breadcrumb.SeriesName + ":";
            // Storing the id here marks the list as stale, so the next ViewIsAppearing reloads it
            // even if results are already shown.
            Preferences.Set("initSeriesId", SeriesId);
            TopTabs = new List<TabNavItem>
            {
                new TabNavItem
                {
                    Type = NavItemType.Catalog,
                    Name = Breadcrumb.CatalogName,
                    Id = Breadcrumb.CatalogId,
                },
                new TabNavItem
                {
                    Type = NavItemType.Group,
                    Name = Breadcrumb.GroupName,
                    Id = Breadcrumb.GroupId,
                },
                new TabNavItem
                {
                    Type = NavItemType.Series,
                    Name = Breadcrumb.SeriesName,
                    Id = Breadcrumb.SeriesId,
                }
            };
        }
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            custId = Preferences.Get("custId", 0L);
            IsBetaTester = Preferences.Get("IsBetaTester", false);
            int initSeriesId = Preferences.Get("initSeriesId", 0);
            int listSeriesId = Preferences.Get("listSeriesId", 0);
            // Returning from a pushed page skips the reload: a successful load has removed
            // "initSeriesId" and set "listSeriesId". Only the presence of a stored list id is
            // checked, not whether it matches SeriesId.
            if (initSeriesId == 0 && listSeriesId > 0 && SeriesResults != null && SeriesResults.Any())
            {
                return;
            }
            try
            {
                CheckInternet();
                var result = await _valuesProcessor.GetSeriesResults(SeriesId);
                var listItems = new List<SeriesResult>();
                
                // get sponsors
                SponsorsResponseDto sponsors = await _dealersProcessor.GetSponsors();
                Random r = new Random();
                int sponsorItem = 0;
                
                // Sponsor placement, since && binds tighter than ||: with 3 results, one banner
                // goes after index 2 (the end). With 10 results, one banner goes after index 4.
                // With 20 results, banners go after index 4 and after index 13. With exactly 4
                // results, neither test matches, so no banner is added.
                for (int i = 0; i < result.Data.Count(); i++)
                {
                    SeriesResult item = result.Data.ElementAt(i);
                    item.FontSizePrefix = FontSizePrefix(item.Prefix);
                    listItems.Add(item);
                    // if series is short - place sponsor at the end of series list
                    if (result.Data.Count < 4 && i == result.Data.Count - 1 ||
                        i == 4)
                    {
                        // The first banner always uses sponsor index 0, because sponsorItem starts
                        // at 0.
                        if (sponsors.Data.Any())
                        {
                            listItems.Add(new SeriesResult
                            {
                                DisplayTitle = sponsors.Data[sponsorItem].Title,
                                IsSponsor = true,
                                SponsorLogo = sponsors.Data[sponsorItem].ImageUrl,
                                SponsorWebUrl = sponsors.Data[sponsorItem].DestinationUrl,
                            });
                        }
                    }
                    // insert a additional sponsor item
                    else if (i == 13 && sponsors.Data.Any())
                    {
                        // Draws random indexes until one differs from the first banner's. With a
                        // single sponsor the loop is skipped and that sponsor repeats. Next's
                        // upper bound is exclusive, so the index stays in range.
                        int curItem = sponsorItem;
                        while (sponsorItem == curItem && sponsors.Data.Count > 1)
                        {
                            sponsorItem = r.Next(0, sponsors.Data.Count);
                        }

                        listItems.Add(new SeriesResult
                        {
                            DisplayTitle = sponsors.Data[sponsorItem].Title,
                            IsSponsor = true,
                            SponsorLogo = sponsors.Data[sponsorItem].ImageUrl,
                            SponsorWebUrl = sponsors.Data[sponsorItem].DestinationUrl,
                        });
                    }
                }
                
                // The whole collection is replaced, so any rows expanded earlier come back
                // collapsed.
                SeriesResults = new ObservableCollection<SeriesResult>(listItems);
                // Counts only the fetched results; sponsor rows are not included.
                TotalResults = result.Data.Count() + " Results";
                // Falls back to an empty map so the Breadcrumb later handed to the detail page
                // never carries null.
                CoinDateList = result.CoinDateList ?? new Dictionary<long, string>();
                // These two writes happen only after a full load. If an exception is thrown,
                // "initSeriesId" stays set and the next appearance tries again.
                Preferences.Set("listSeriesId", SeriesId);
                Preferences.Remove("initSeriesId");
            }
            catch (Exception ex)
            {
                await CoreMethods.DisplayAlert("Something went wrong!", ex.Message, "Dismiss");
            }
        }
        public FreshAwaitCommand OnBreadCrumbItemTapped
        {
            get
            {
                return new FreshAwaitCommand(
                    async (par, tcs) =>
                {
                    // Catalog stores the tapped id for the values page and starts a new navigation
                    // stack there. Group behaves like the back button. A Series tab only completes
                    // the command.
                    var item = (TabNavItem) par;
                    if (item.Type == NavItemType.Catalog)
                    {
                        Preferences.Set("PreselectedCatalogItem", item.Id);
                        
                        await CoreMethods.PushPageModelWithNewNavigation<ValuesPageModel>();  
                    } 
                    else if (item.Type == NavItemType.Group)
                    {
                        OnBackButtonTapped.Execute(null);
                    }
                    tcs?.SetResult(true);
                });
            }
        }
        public FreshAwaitCommand OnFilterButtonTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PushPageModel<ValuesFilterPageModel>(SeriesId);
            tcs?.SetResult(true);
        });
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
        /// Edits the shown collection in place instead of rebuilding it. index is taken before any
        /// insert, so it still points at the parent row.
        /// </summary>
        public FreshAwaitCommand ExpandItemTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            var item = (SeriesResult)par;
            item.IsExpanded = !item.IsExpanded;
            int index = SeriesResults.IndexOf(item);
            if (item.IsExpanded)
            {
                // Inserting in reverse at index + 1 keeps the children in their original order:
                // children A, B, C are inserted as C, then B, then A, giving parent, A, B, C.
                for (int i = item.Children.Count - 1; i >= 0; i--)
                {
                    SeriesResults.Insert(index + 1, item.Children[i]);            
                }
            }
            else
            {
                // Removal goes by item equality, so each child is removed wherever it currently
                // sits.
                foreach (var child in item.Children)
                {
                    SeriesResults.Remove(child);
                }
            }
            OnPropertyChanged(nameof(SeriesResults));
            tcs?.SetResult(true);
        });
        /// <summary>
        /// A sponsor row only opens its link in the browser. Any other row writes the entry into
        /// the same Breadcrumb instance received in Init and opens the detail page with it.
        /// </summary>
        public FreshAwaitCommand OnEntryItemTapped =>
            new FreshAwaitCommand(async (par, tcs) =>
            {
                var item = (SeriesResult)par;
                // sponsor banner
                if (item.IsSponsor)
                {
                    await Browser.OpenAsync(item.SponsorWebUrl);
                }
                else
                {
                    Breadcrumb.EntryId = item.Id;
                    Breadcrumb.ItemId = item.Id;
                    Breadcrumb.ItemName = item.Title;
                    Breadcrumb.CoinDateList = CoinDateList;
                    // record recently viewed series
                    if (custId > 0)
                    {
                        // A failure to record the view shows an alert but does not stop the
                        // navigation below.
                        try
                        {
                            CheckInternet();
                            await _valuesProcessor.AddCustomerRecentlyViewed(new AddRecentlyViewedRequest
                            {
                                CustomerId = custId, CatalogEntryId = item.Id
                            });
                        }
                        catch (Exception ex)
                        {
                            await CoreMethods.DisplayAlert("Lornefen", ex.Message, "Dismiss");
                        }
                    }
                    await CoreMethods.PushPageModel<DetailMainPageModel>(Breadcrumb);
                }
                tcs?.SetResult(true);
            });
        public FreshAwaitCommand OnPriceGridTapped => new FreshAwaitCommand(async (par, tcs) =>
        {
            await CoreMethods.PushPageModel<PriceGridPageModel>(Breadcrumb);
            tcs?.SetResult(true);
        });
        
        private List<TabNavItem> _topTabs;
        public List<TabNavItem> TopTabs
        {
            get => _topTabs;
            private set
            {
                if (Equals(_topTabs, value)) return;
                _topTabs = value; 
                OnPropertyChanged(nameof(TopTabs));
            }
        }
        
        /// <summary>
        /// Changing this scales both widths in FontSizePrefix equally, so the shrink ratio stays
        /// the same and only the resulting size changes.
        /// </summary>
        public int default_font_size = 20;
        
        private double _featured_translation_x;
        private double _featured_translation_y;
        /// <summary>
        /// Subtracted from the available width in OnSizeChanged.
        /// </summary>
        private double _featured_offset = 80;
        
        /// <summary>
        /// Width is converted from pixels to device-independent units. Phones use one column. Other
        /// idioms split the width minus 72 into two columns and take 36 off each. Example for a
        /// 400-unit phone: available 332, y = -((332 - 113.12) / 2) / 1.414 ≈ -77.40, x = 332 - 80
        /// - 77.40 ≈ 174.60. After the 8-unit nudge, x ≈ 166.60 and y ≈ -85.40.
        /// </summary>
        public void OnSizeChanged()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            var width = mainDisplayInfo.Width / mainDisplayInfo.Density;
            double available_width = 0;
            if (Device.Idiom == TargetIdiom.Phone)
            {
                available_width = width - 32 - 36;
            }
            else
            {
                available_width = (width - 32 - 40) / 2.0 - 36;
            }
            
            _featured_translation_y = -((available_width - (_featured_offset * 1.414)) / 2) / 1.414;
            _featured_translation_x = available_width - _featured_offset + _featured_translation_y;
            
            // move the prefix a little closer to the coin
            _featured_translation_x -= 8;
            _featured_translation_y -= 8;
            
            // Both bound values change together, so both notifications are raised.
            OnPropertyChanged(nameof(PrefixTranslationX));
            OnPropertyChanged(nameof(PrefixTranslationY));
        }
        
        public double PrefixTranslationX => _featured_translation_x;
        public double PrefixTranslationY => _featured_translation_y;
        
        /// <summary>
        /// Rough width estimate: character count times font size, with an empty or null string
        /// counted as one character.
        /// </summary>
        public int TextWidth(string prefix)
        {
            var width = prefix?.Length ?? 0;
            if (width == 0) width = 1;
            return width * default_font_size;
        }
        /// <summary>
        /// The reference "Key Date" has 8 characters, giving 160. Prefixes of up to 8 characters,
        /// including null or empty, keep size 20. A 10-character prefix is 200 wide, so 160 / 200 ×
        /// 20 = 16.
        /// </summary>
        public int FontSizePrefix(string prefix)
        {
            float defWidth = TextWidth("Key Date");
            float curWidth = TextWidth(prefix);
            if (curWidth <= defWidth)
            {
                return default_font_size;
            }
            else
            {
                return (int)Math.Round((float)((defWidth / curWidth) * default_font_size));
            }
        }
    }
}
