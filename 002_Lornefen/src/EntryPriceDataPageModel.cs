/*
 * Backs the price detail screen for one catalog entry at one grade: auction results, pictures, a
 * gallery and a favorites heart. Init must run first, because it reads a Breadcrumb and stores the
 * entry id, grade and flag. Each time the view appears, LoadData uses those values to fetch the
 * entry's price data, fill the bound lists and check whether the signed-in customer has already
 * saved the entry as a favorite. The commands read the same shared state, mainly ImageIdx,
 * AllImages, GalItem and HeartDisabled. They step through pictures, open the gallery, open a
 * result's URL, save a favorite, navigate back up the breadcrumb tabs or start sign-in with a
 * stored deeplink.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DataAccess;
using DataAccess.BusinessLogic;
using DataAccess.Models;
using FreshMvvm;
using Lornefen.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Lornefen
{
    public class EntryPriceDataPageModel : BasePageModel
    {
        #region Properties

        /// <summary>
        /// Breadcrumb passed to Init. The tabs, the fallback page title and the sign-in deeplink
        /// are all built from it.
        /// </summary>
        private Breadcrumb _initData;
        public Breadcrumb InitData
        {
            get => _initData;
            private set
            {
                // Every setter in this region returns early on an unchanged value, so bindings are
                // only notified of real changes. For lists and reference types, Equals compares
                // references, so changing a list's contents does not raise a notification.
                if (Equals(_initData, value))
                    return;
                _initData = value;
                OnPropertyChanged(nameof(InitData));
            }
        }

        private List<TabNavItem> _topTabs;
        public List<TabNavItem> TopTabs
        {
            get => _topTabs;
            private set
            {
                if (Equals(_topTabs, value))
                    return;
                _topTabs = value;
                OnPropertyChanged(nameof(TopTabs));
            }
        }

        private bool _showBreadcrumb = false;
        public bool ShowBreadcrumb
        {
            get => _showBreadcrumb;
            set
            {
                if (_showBreadcrumb == value)
                    return;
                _showBreadcrumb = value;
                OnPropertyChanged(nameof(ShowBreadcrumb));
            }
        }

        private double _heartOpacity;
        public double HeartOpacity
        {
            get => _heartOpacity;
            private set
            {
                if (_heartOpacity == value)
                    return;
                _heartOpacity = value;
                OnPropertyChanged(nameof(HeartOpacity));
            }
        }

        private bool _heartDisabled;
        /// <summary>
        /// Set when the entry is already a favorite or has just been saved. OnBookmarkTapped's
        /// can-execute check reads this flag.
        /// </summary>
        public bool HeartDisabled
        {
            get => _heartDisabled;
            private set
            {
                if (_heartDisabled == value)
                    return;
                _heartDisabled = value;
                // Each command getter builds a new FreshAwaitCommand, so raising the command's
                // name makes the binding fetch a fresh one. That fresh command's can-execute check
                // then sees the new flag, which greys out the heart.
                OnPropertyChanged(nameof(OnBookmarkTapped));
                OnPropertyChanged(nameof(HeartDisabled));
            }
        }

        private string _heartIcon = "heart.png";
        public string HeartIcon
        {
            get => _heartIcon;
            set
            {
                if (string.Equals(_heartIcon, value, StringComparison.Ordinal))
                    return;
                _heartIcon = value;
                OnPropertyChanged(nameof(HeartIcon));
            }
        }

        private bool _showWarningIcon;
        public bool ShowWarningIcon
        {
            get => _showWarningIcon;
            set
            {
                if (_showWarningIcon == value)
                    return;
                _showWarningIcon = value;
                OnPropertyChanged(nameof(ShowWarningIcon));
            }
        }

        private string _displayRetailValue;
        public string DisplayRetailValue
        {
            get => _displayRetailValue;
            private set
            {
                if (string.Equals(_displayRetailValue, value, StringComparison.Ordinal))
                    return;
                _displayRetailValue = value;
                OnPropertyChanged(nameof(DisplayRetailValue));
            }
        }

        private string _retailMovement;
        public string RetailMovement
        {
            get => _retailMovement;
            private set
            {
                if (string.Equals(_retailMovement, value, StringComparison.Ordinal))
                    return;
                _retailMovement = value;
                OnPropertyChanged(nameof(RetailMovement));
            }
        }

        private string _backupImage;
        public string BackupImage
        {
            get => _backupImage;
            private set
            {
                if (string.Equals(_backupImage, value, StringComparison.Ordinal))
                    return;
                _backupImage = value;
                OnPropertyChanged(nameof(BackupImage));
            }
        }

        private bool _hasAuctionResults;
        public bool HasAuctionResults
        {
            get => _hasAuctionResults;
            set
            {
                if (_hasAuctionResults == value)
                    return;
                _hasAuctionResults = value;
                OnPropertyChanged(nameof(HasAuctionResults));
            }
        }

        private bool _hasGreyVal;
        public bool HasGreyVal
        {
            get => _hasGreyVal;
            set
            {
                if (_hasGreyVal == value)
                    return;
                _hasGreyVal = value;
                OnPropertyChanged(nameof(HasGreyVal));
            }
        }

        private List<PriceDate> _prices = new List<PriceDate>();
        public List<PriceDate> Prices
        {
            get => _prices;
            set
            {
                if (Equals(_prices, value))
                    return;
                _prices = value;
                OnPropertyChanged(nameof(Prices));
            }
        }

        private bool _showGraph;
        public bool ShowGraph
        {
            get => _showGraph;
            private set
            {
                if (_showGraph == value)
                    return;
                _showGraph = value;
                OnPropertyChanged(nameof(ShowGraph));
            }
        }

        private List<PriceDate> _greyPrices = new List<PriceDate>();
        public List<PriceDate> GreyPrices
        {
            get => _greyPrices;
            set
            {
                if (Equals(_greyPrices, value))
                    return;
                _greyPrices = value;
                OnPropertyChanged(nameof(GreyPrices));
            }
        }

        private List<PriceDate> _listPrices;
        public List<PriceDate> ListPrices
        {
            get => _listPrices;
            private set
            {
                if (Equals(_listPrices, value))
                    return;
                _listPrices = value;
                OnPropertyChanged(nameof(ListPrices));
            }
        }

        private List<PriceDate> _tableListPrices;
        public List<PriceDate> TableListPrices
        {
            get => _tableListPrices;
            private set
            {
                if (Equals(_tableListPrices, value))
                    return;
                _tableListPrices = value;
                OnPropertyChanged(nameof(TableListPrices));
            }
        }

        private List<PriceDataImage> _images = new List<PriceDataImage>();

        /// <summary>
        /// List the image pager steps through. LoadData assigns it the same list instance as
        /// AllImages.
        /// </summary>
        public List<PriceDataImage> Images
        {
            get => _images;
            set
            {
                if (Equals(_images, value))
                    return;
                _images = value;
                // Re-raised because OnNextImageTapped's can-execute check depends on Images.Count.
                OnPropertyChanged(nameof(OnNextImageTapped));
                OnPropertyChanged(nameof(Images));
            }
        }

        private bool _hasImages;
        public bool HasImages
        {
            get => _hasImages;
            private set
            {
                if (_hasImages == value)
                    return;
                _hasImages = value;
                OnPropertyChanged(nameof(HasImages));
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                    return;
                _pageTitle = value;
                OnPropertyChanged(nameof(PageTitle));
            }
        }

        private bool _isLoggedIn = true;
        public bool IsLoggedIn
        {
            get => _isLoggedIn;
            set
            {
                if (_isLoggedIn == value)
                    return;
                _isLoggedIn = value;
                OnPropertyChanged(nameof(IsLoggedIn));
            }
        }

        private List<PriceDataImage> _allImages = new List<PriceDataImage>();
        /// <summary>
        /// All pictures for the entry. OnViewMoreTapped indexes into this list with ImageIdx.
        /// </summary>
        public List<PriceDataImage> AllImages
        {
            get => _allImages;
            private set
            {
                if (Equals(_allImages, value))
                    return;
                _allImages = value;
                // OnViewMoreTapped can run only when this list is non-empty, so the command is
                // re-raised for a new list.
                OnPropertyChanged(nameof(OnViewMoreTapped));
                OnPropertyChanged(nameof(AllImages));
            }
        }

        private bool _canViewMore;
        public bool CanViewMore
        {
            get => _canViewMore;
            private set
            {
                if (_canViewMore == value)
                    return;
                _canViewMore = value;
                OnPropertyChanged(nameof(CanViewMore));
            }
        }

        private string _imageTitle;
        public string ImageTitle
        {
            get => _imageTitle;
            private set
            {
                if (string.Equals(_imageTitle, value, StringComparison.Ordinal))
                    return;
                _imageTitle = value;
                OnPropertyChanged(nameof(ImageTitle));
            }
        }

        private bool _gallaryIsVisible;
        public bool GallaryIsVisible
        {
            get => _gallaryIsVisible;
            private set
            {
                if (_gallaryIsVisible == value)
                    return;
                _gallaryIsVisible = value;
                OnPropertyChanged(nameof(GallaryIsVisible));
            }
        }

        private PriceDataImage _galItem;
        /// <summary>
        /// Picture currently shown in the gallery. Null while the gallery is closed.
        /// </summary>
        public PriceDataImage GalItem
        {
            get => _galItem;
            private set
            {
                if (Equals(_galItem, value))
                    return;
                _galItem = value;
                OnPropertyChanged(nameof(OnViewMoreTapped));
                OnPropertyChanged(nameof(GalItem));
            }
        }

        private long _custId;
        public long CustId
        {
            get => _custId;
            private set
            {
                if (_custId == value)
                    return;
                _custId = value;
                OnPropertyChanged(nameof(CustId));
            }
        }

        private string _galItemDescription;
        public string GalItemDescription
        {
            get => _galItemDescription;
            private set
            {
                if (string.Equals(_galItemDescription, value, StringComparison.Ordinal))
                    return;
                _galItemDescription = value;
                OnPropertyChanged(nameof(GalItemDescription));
            }
        }

        private int _imageIdx;
        /// <summary>
        /// Position of the current picture. It is moved only by the back and next commands, which
        /// keep it between 0 and Images.Count - 1.
        /// </summary>
        public int ImageIdx
        {
            get => _imageIdx;
            private set
            {
                if (_imageIdx == value)
                    return;
                _imageIdx = value;
                // All three commands use ImageIdx, so each is re-raised and its enabled state is
                // rechecked. For example, with 3 images and an index of 2, next is disabled
                // because 2 < 2 is false.
                OnPropertyChanged(nameof(OnBackImageTapped));
                OnPropertyChanged(nameof(OnNextImageTapped));
                OnPropertyChanged(nameof(OnViewMoreTapped));
                OnPropertyChanged(nameof(ImageIdx));
            }
        }


        private EntryPriceData _entryPrice;
        public EntryPriceData EntryPrice
        {
            get => _entryPrice;
            private set
            {
                if (Equals(_entryPrice, value))
                    return;
                _entryPrice = value;
                OnPropertyChanged(nameof(EntryPrice));
            }
        }

        private bool _isRootPage;
        public bool IsRootPage
        {
            get => _isRootPage;
            private set
            {
                if (_isRootPage == value)
                    return;
                _isRootPage = value;
                OnPropertyChanged(nameof(IsRootPage));
            }
        }

        private string _labelText = "Lornefen";
        public string LabelText
        {
            get => _labelText;
            private set
            {
                if (string.Equals(_labelText, value, StringComparison.Ordinal))
                    return;
                _labelText = value;
                OnPropertyChanged(nameof(LabelText));
            }
        }

        private string _valueLabelText;
        public string ValueLabelText
        {
            get => _valueLabelText;
            private set
            {
                if (string.Equals(_valueLabelText, value, StringComparison.Ordinal))
                    return;
                _valueLabelText = value;
                OnPropertyChanged(nameof(ValueLabelText));
            }
        }

        private bool _showRetailValue = true;
        public bool ShowRetailValue
        {
            get => _showRetailValue;
            private set
            {
                if (_showRetailValue == value)
                    return;
                _showRetailValue = value;
                OnPropertyChanged(nameof(ShowRetailValue));
            }
        }
        #endregion

        /// <summary>
        /// The values processor handles favorites and the details processor fetches the entry's
        /// price data.
        /// </summary>
        public EntryPriceDataPageModel(IValuesProcessor valuesProcessor, IDetailsProcessor detailsProcessor)
        {
            _valuesProcessor = valuesProcessor;
            _detailsProcessor = detailsProcessor;
        }

        /// <summary>
        /// Runs before the view appears. It only stores state, and LoadData does the fetching
        /// later. If initData is not a Breadcrumb, entryId, grade and isCac stay at their defaults
        /// of 0, 0 and false.
        /// </summary>
        public override void Init(object initData)
        {
            base.Init(initData);
            // The heart starts fully opaque. It is dimmed to 0.5 once the entry is a favorite.
            HeartOpacity = 1;
            if (initData is Breadcrumb bc)
            {
                InitData = bc;
                // Four tabs in fixed order: catalog, group, series, grade. OnBreadCrumbItemTapped
                // switches on each tab's Type to decide where to go.
                TopTabs = new List<TabNavItem>();
                TopTabs.Add(new TabNavItem()
                {
                    Type = NavItemType.Catalog,
                    Name = InitData.CatalogName,
                    Id = InitData.CatalogId,
                });
                TopTabs.Add(new TabNavItem()
                {
                    Type = NavItemType.Group,
                    Name = InitData.GroupName,
                    Id = InitData.GroupId,
                });
                TopTabs.Add(new TabNavItem()
                {
                    Type = NavItemType.Series,
                    Name = InitData.SeriesName,
                    Id = InitData.SeriesId,
                });
                // The grade tab has no id, because tapping it runs the back command rather than
                // opening a page by id.
                TopTabs.Add(new TabNavItem()
                {
                    Type = NavItemType.Grade,
                    Name = InitData.ItemGradeLabel,
                    Id = 0,
                });
                // These three fields are the arguments of the GetEntryPriceData call in LoadData.
                entryId = bc.EntryId;
                // A missing grade becomes 0 and a missing flag becomes false, so the fetch always
                // gets concrete values.
                grade = bc.ItemGrade ?? 0;
                BackupImage = bc.ItemImageUrl;
                isCac = bc.ItemIsCac ?? false;
                IsRootPage = bc.IsRootPage;
            }
        }

        /// <summary>
        /// Reloads on every appearance, including on return from a pushed page. LoadData catches
        /// its own exceptions, so nothing escapes this async void handler.
        /// </summary>
        protected override async void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);
            await LoadData();
        }


        public FreshAwaitCommand OnBackImageTapped
        {
            get	
            {
                // Steps one picture back. The can-execute check blocks stepping below index 0.
                return new FreshAwaitCommand((tcs) =>
                {
                    ImageIdx -= 1;
                    tcs?.SetResult(true);
                }, () => ImageIdx > 0);
            }
        }


        public FreshAwaitCommand OnBreadCrumbGroupTapped
        {
            get
            {
                // Opens ValuesSecondPageModel with the same breadcrumb in a new navigation stack.
                return new FreshAwaitCommand(async (tcs) =>
                {
                    await CoreMethods.PushPageModelWithNewNavigation<ValuesSecondPageModel>(InitData, false);
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnBreadCrumbSeriesTapped
        {
            get
            {
                // Opens SeriesResultsPageModel with the same breadcrumb in a new navigation stack.
                return new FreshAwaitCommand(async (tcs) =>
                {
                    await CoreMethods.PushPageModelWithNewNavigation<SeriesResultsPageModel>(InitData, false);
                    tcs?.SetResult(true);
                });
            }
        }
        
        public FreshAwaitCommand OnNextImageTapped
        {
            get
            {
                // Steps one picture forward. The check ImageIdx < Images.Count - 1 stops it at the
                // last picture, and it is never enabled for an empty list.
                return new FreshAwaitCommand((tcs) =>
                {
                    ImageIdx += 1;
                    tcs?.SetResult(true);
                }, () => ImageIdx < Images.Count - 1);
            }
        }

        public FreshAwaitCommand OnImageTapped
        {
            get
            {
                // The parameter must be a PriceDataImage, because the cast throws for any other
                // type. The gallery is shown on the tapped picture, not on ImageIdx.
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    var imgData = (PriceDataImage) par;
                    GalItem = imgData;
                    GenerateGalItemDescription();
                    GallaryIsVisible = true;
                    // Waits briefly after the gallery is made visible before asking the page to
                    // scroll to the picture. The page must be an EntryPriceDataPage for the cast
                    // to succeed.
                    await Task.Delay(150);
                    ((EntryPriceDataPage) CurrentPage).ScollGalItem(imgData);
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnSearchTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    // Opens the search page modally.
                    await CoreMethods.PushPageModel<SearchPageModel>(null, true, true);
                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnCameraTapped
        {
            get
            {
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    // Opens the camera page modally.
                    await CoreMethods.PushPageModel<CameraPageModel>(null, true, true);
                    tcs?.SetResult(true);
                });
            }
        }

        /// <summary>
        /// Shows the gallery caption of GalItem, which must be set before this is called.
        /// </summary>
        private void GenerateGalItemDescription()
        {
            GalItemDescription = GalItem.GalItemDescription;
        }

        public FreshAwaitCommand OnViewMoreTapped
        {
            get
            {
                // Opens the gallery on the picture at ImageIdx. The can-execute check requires at
                // least one image, so the index read has an element to return.
                return new FreshAwaitCommand((tcs) =>
                {
                    GallaryIsVisible = true;
                    GalItem = AllImages[ImageIdx];
                    GenerateGalItemDescription();
                    RaisePropertyChanged(nameof(GalItem));
                }, () => AllImages != null && AllImages.Any());
            }
        }

        public FreshAwaitCommand OnCloseGallary
        {
            get
            {
                // Hides the gallery and clears the selected picture, so the next open starts from
                // whichever picture is chosen then.
                return new FreshAwaitCommand((tcs) =>
                {
                    GallaryIsVisible = false;
                    GalItem = null;
                    tcs?.SetResult(true);

                });
            }
        }

        public FreshAwaitCommand OnBreadCrumbItemTapped
        {
            get
            {
                // The parameter must be a TabNavItem from TopTabs. A Type not handled by the
                // switch does nothing but complete the command.
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    var tabItem = (TabNavItem) par;

                    switch (tabItem.Type)
                    {
                        case NavItemType.Catalog:
                        {
                            // Stores the catalog id in preferences before opening ValuesPageModel,
                            // which is given null as its init data.
                            Preferences.Set("PreselectedCatalogItem", tabItem.Id);
                            await CoreMethods.PushPageModelWithNewNavigation<ValuesPageModel>(null, false);
                            break;
                        }
                        case NavItemType.Series:
                        {
                            // Series and group tabs reuse the dedicated breadcrumb commands, so
                            // each destination is defined in one place.
                            OnBreadCrumbSeriesTapped.Execute(null);
                            break;
                        }
                        case NavItemType.Group:
                        {
                            OnBreadCrumbGroupTapped.Execute(null);
                            break;
                        }
                        case NavItemType.Grade:
                        {
                            // Runs the back command inherited from the base page model.
                            OnBackButtonTapped.Execute(null);
                            break;
                        }
                    }

                    tcs?.SetResult(true);
                });
            }
        }

        public FreshAwaitCommand OnSignInButtonTapped
        {
            get
            {
                // Makes the page the app returns to after login. The login page then becomes the
                // app's root.
                return new FreshAwaitCommand(async (tcs) =>
                {
                    try
                    {
                        if (InitData != null)
                        {
                            // IsRootPage is set on the shared breadcrumb before it is serialized,
                            // so the page rebuilt after login is marked as a root page.
                            InitData.IsRootPage = true;

                            // The deeplink records this page model's type name, the AfterLogin
                            // mode and the breadcrumb as JSON. Together these are enough to reopen
                            // this entry with the same Init data.
                            var deepLinkData = new Deeplink()
                            {
                                DestinationPageModel = GetType().Name,
                                LaunchMode = DeepLinkType.AfterLogin,
                                InitData = JsonConvert.SerializeObject(InitData),
                            };

                            // Stored only when a breadcrumb exists. Without one, sign-in still
                            // starts but no return target is saved.
                            Preferences.Set("login-deeplink", JsonConvert.SerializeObject(deepLinkData));
                        }


                        // Replaces the whole main page with a new navigation stack rooted at the
                        // login page, instead of pushing onto the current stack.
                        var navContainer =
                            new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<LoginPageModel>(false));

                        Application.Current.MainPage = navContainer;
                    }
                    catch (Exception e)
                    {
                        await CoreMethods.DisplayAlert("LorneFen", e.Message, "Dismiss");
                    }
                });
            }
        }

        public FreshAwaitCommand OnItemTapped
        {
            get
            {
                // Opens the tapped auction result's URL in the system browser. If the open throws,
                // a generic alert is shown instead.
                return new FreshAwaitCommand(async (par, tcs) =>
                {
                    var url = ((PriceDate) par).Url;
                    try
                    {
                        await Browser.OpenAsync(url);
                    }
                    catch (Exception)
                    {
                        await CoreMethods.DisplayAlert("No additional information found.",
                            "Please try a different item.", "OK");
                    }
                    finally
                    {
                        // Completes the command on both paths, so it is released whether or not
                        // the browser opened.
                        tcs?.SetResult(true);
                    }

                });
            }
        }

        public FreshAwaitCommand OnBookmarkTapped
        {
            get
            {
                // Saves the entry as a favorite for the signed-in customer. It can only run while
                // HeartDisabled is false.
                return new FreshAwaitCommand(async (tcs) =>
                {
                    try
                    {
                        CheckInternet();
                        // The request uses the loaded entry's id and the customer id read from
                        // preferences in LoadData. If EntryPrice was never loaded, this line
                        // throws, and the catch shows the error.
                        var favorites = new AddCustomerPricingToolFavoritesRequest
                        {
                            CatalogEntryId = (long)EntryPrice.EntryData.Id,
                            CustomerId = CustId,
                        };

                        await _valuesProcessor.AddCustomerPricingToolFavorites(favorites);
                        // The icon turns purple before the alert. The heart is dimmed and disabled
                        // only after the alert is dismissed.
                        HeartIcon = "purpleHeart.png";
                        await CoreMethods.DisplayAlert("Lornefen",
                            "We've added this item to your favorites list.", "OK");
                        HeartOpacity = 0.5;
                        // Disabling raises OnBookmarkTapped again, so the heart cannot submit the
                        // same favorite twice.
                        HeartDisabled = true;
                    }
                    catch (Exception e)
                    {
                        await CoreMethods.DisplayAlert("Lornefen", e.Message, "Dismiss");
                    }

                    tcs?.SetResult(true);
                }, ()=> !HeartDisabled);
            }
        }

        #region Private

        /// <summary>
        ///     Format the number to millions, thousands with "M" and "k"
        /// </summary>
        private string FormatNumber(string strnum)
        {
            // Empty or whitespace input gives an empty string, as does text that does not parse as
            // a number.
            if (string.IsNullOrWhiteSpace(strnum))
                return "";

            // TryParse uses the current culture, so the accepted separators follow the device
            // settings.
            if (double.TryParse(strnum, out var num))
            {
                // Each band scales the number and keeps fewer decimals as it grows. For example,
                // 123456789 gives "123.5M", 2500000 gives "2.5M", 1234567 gives "1.23M", 150000
                // gives "150k" and 12500 gives "12.5k".
                if (num >= 100000000)
                    return (num / 1000000D).ToString("0.#M");
                if (num >= 1000000)
                    return (num / 1000000D).ToString("0.##M");
                if (num >= 100000)
                    return (num / 1000D).ToString("0.#k");
                if (num >= 10000)
                    return (num / 1000D).ToString("0.##k");

                // Below 10000 the number is shown whole with grouping, so 9999 gives "9,999" under
                // a comma-grouping culture. Negative numbers also land here.
                return num.ToString("#,0");
            }

            return "";
        }

        /// <summary>
        /// Loads the grade's auction records and their pictures, and whether the entry is already
        /// one of the signed-in customer's favorites.
        /// </summary>
        private async Task LoadData()
        {
            // Skips the load if one is already running, for example when the view appears again
            // before the first fetch finishes.
            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                CheckInternet();
                // A missing customer id reads as 0, which is treated as signed out. The favorites
                // check below is then skipped.
                CustId = Preferences.Get("custId", 0L);
                IsLoggedIn = CustId > 0;

                // All display state below comes from this one response. If it throws, the catch
                // shows the message and the previous values stay bound.
                EntryPrice = await _detailsProcessor.GetEntryPriceData(entryId, grade, isCac);
                // Falls back to the breadcrumb's item name when the response has no entry data.
                PageTitle = EntryPrice.EntryData?.Title ?? InitData?.ItemName;
                // Null lists are replaced with empty ones, so the Any checks and the pager's Count
                // never see null.
                ListPrices = EntryPrice.Prices ?? new List<PriceDate>();
                HasAuctionResults = ListPrices.Any();
                AllImages = EntryPrice.Images ?? new List<PriceDataImage>();
                // The pager and the gallery share one list instance. This is why OnViewMoreTapped
                // can index AllImages with the pager's ImageIdx.
                Images = AllImages;
                HasImages = AllImages.Any();
                CanViewMore = HasImages;

                if (IsLoggedIn)
                {
                    // The whole list is read, as the entry may be an older favorite.
                    var favorites = await _valuesProcessor.GetCustomerPricingToolFavorites(0, 1000);
                    // Any one favorite whose CatalogEntryId matches entryId marks the heart as
                    // already saved. If nothing matches, the heart is left in its current state.
                    if (favorites.Data != null && favorites.Data.Any(HadFavorites))
                    {
                        HeartIcon = "purpleHeart.png";
                        HeartOpacity = 0.5;
                        HeartDisabled = true;
                    }
                }
            }
            catch (Exception e)
            {
                await CoreMethods.DisplayAlert("Lornefen", e.Message, "Dismiss");
            }
            finally
            {
                // Cleared in finally, so a failed load does not block the next one.
                IsBusy = false;
            }
        }

        #region Fields

        private IValuesProcessor _valuesProcessor;
        private IDetailsProcessor _detailsProcessor;
        /// <summary>
        /// Set by Init from the breadcrumb and sent to GetEntryPriceData. entryId is also the key
        /// for matching favorites.
        /// </summary>
        private long entryId;
        private int grade;
        private bool isCac;

        #endregion

        /// <summary>
        /// Matches favorites against the id taken from the breadcrumb, not against the id in the
        /// loaded EntryPrice.
        /// </summary>
        private bool HadFavorites(CustomerPricingToolFavoritesItem t) => t.CatalogEntryId == entryId;

        #endregion
    }
}
