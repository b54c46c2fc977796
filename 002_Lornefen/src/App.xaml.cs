/*
 * Starts the application by registering licenses and services in the FreshIOC container, building
 * the AutoMapper mapper, choosing a style set by screen size and tagging ApiService with product
 * and device details. It then waits for the shared local database to report that it is
 * initialized, and chooses the first page from stored preferences. SetMainPage reads the launch
 * counter that OnStart writes, so running the constructor before OnStart decides whether
 * onboarding appears. Resume is passed on through a static event.
 */
using System;
using FreshMvvm;
using AutoMapper;
using DataAccess.ApiAccess;
using Microsoft.AppCenter.Crashes;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using DataAccess.Models;
using DataAccess.BusinessLogic;

namespace Lornefen
{

    public partial class App : Application
    {
        /// <summary>
        /// The setter raises a Mapper change notification only when a different instance is
        /// assigned, so assigning the same mapper again notifies nothing.
        /// </summary>
        public IMapper Mapper
        {
            get => ps;
            private set
            {
                if (Equals(ps, value))
                    return;

                ps = value;
                OnPropertyChanged("Mapper");
            }
        }
        /// <summary>
        /// Upper bounds for IsASmallDevice; a display counts as small only when both width and
        /// height are within them.
        /// </summary>
        const int smallWightResolution = 768;
        const int smallHeightResolution = 1280;

        IMapper ps;

        public static event EventHandler<EventArgs> OnAppResumed;

        /// <summary>
        /// Created on the first read of Database and then reused by every caller of the static
        /// property.
        /// </summary>
        static LocalDatabase database;
        public static LocalDatabase Database
        {
            get
            {
                if (database == null)
                {
                    database = new LocalDatabase();
                }
                return database;
            }
        }

        public App()
        {
            // Syncfusion license (Lornefen project).
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY_1");
            // Syncfusion license (LornefenMobile project).
            SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY_2");

            InitializeComponent();

            Sharpnado.Shades.Initializer.Initialize(false, false);

            // Registered before SetMainPage resolves any page model, so the container has them by
            // then.
            FreshIOC.Container.Register<IApiService, ApiService>();
            FreshIOC.Container.Register<IUserProcessor, UserProcessor>();
            FreshIOC.Container.Register<IValuesProcessor, ValuesProcessor>();
            FreshIOC.Container.Register<IDetailsProcessor, DetailsProcessor>();
            FreshIOC.Container.Register<INewsProcessor, NewsProcessor>();
            FreshIOC.Container.Register<IDealersProcessor, DealersProcessor>();
            FreshIOC.Container.Register<IEventProcessor, EventProcessor>();
            Mapper = CreateMapper();
            LoadStyles();

            ApiService.ProductName = "Lornefen";
            // Joins version and build, so "2.1" and build "45" give "2.1.45".
            ApiService.ProductVersion = $"{AppInfo.VersionString}.{AppInfo.BuildString}";
            ApiService.Comment = $"({DeviceInfo.Manufacturer} {DeviceInfo.Name} {DeviceInfo.Model} {DeviceInfo.VersionString})";

            try
            {
                Database.DatabaseInitialized += Database_DatabaseInitialized;
                // Spins until the database reports initialized, so the first page is only chosen
                // after that.
                while (Database.IsInitialized == false)
                ;
                SetMainPage();
            }
            catch (Exception ex)
            {
                //Log error
                Crashes.TrackError(ex);
                // Any exception from subscribing, waiting or building the page is reported, then
                // the page is set again so the app still gets a main page.
                SetMainPage();
            }
        }

        private void SetMainPage()
        {
            Analytics.TrackEvent("Setting main page.");

            // 0 when no customer id is stored. For example, custId 0 with launches 3 skips both
            // earlier branches and shows login.
            long cid = Preferences.Get("custId", 0L);

            Page p = null;
            if (cid > 0)
                p = FreshPageModelResolver.ResolvePageModel<DashboardPageModel>();
            // OnStart counts launches after this, so only the very first start shows the tutorial,
            // which ends on the login page.
            else if (Preferences.Get("launches", 0) == 0)
                p = FreshPageModelResolver.ResolvePageModel<Onboarding1PageModel>();
            else
                p = FreshPageModelResolver.ResolvePageModel<LoginPageModel>();

            // The chosen page becomes the root of a FreshMvvm navigation stack, which is what
            // MainPage holds.
            var n = new FreshNavigationContainer(p);

            MainPage = n;
        }


        void Database_DatabaseInitialized(object sender, EventArgs e)
        {
            Analytics.TrackEvent("DB Init.");
        }

        /// <summary>
        /// UserLogin maps in both directions, while the other three types map only from API types
        /// to app models; being static, this needs no App instance.
        /// </summary>
        public static IMapper CreateMapper()
        {
            var config = new MapperConfiguration(cfg =>
            {
                #region Lornefen
                cfg.CreateMap<UserLoginRequest, Models.UserLogin>();
                cfg.CreateMap<Models.UserLogin, UserLoginRequest>();

                cfg.CreateMap<SnapPricesResponse, Models.SnapPrices>();
                cfg.CreateMap<CatalogItem, Models.CatalogItem>();
                cfg.CreateMap<GroupItem, Models.GroupItem>();
                #endregion
            }
                );
            var mapper = config.CreateMapper();

            return mapper;

        }

        protected override void OnStart()
        {
            AppCenter.Start("android=YOUR_ANDROID_APP_SECRET;" +
                  "ios=YOUR_IOS_APP_SECRET;",
                  typeof(Analytics),
                  typeof(Crashes));
            VersionTracking.Track();
            // Each start adds one, so SetMainPage in a later launch no longer sees 0.
            int x = Preferences.Get("launches", 0);
            Preferences.Set("launches", x + 1);
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            // Raised with a null sender and empty arguments, so handlers cannot tell which
            // instance raised it.
            OnAppResumed?.Invoke(null, EventArgs.Empty);
        }

        void LoadStyles()
        {
            // Exactly one of the two shared style sets is merged, never both.
            if (IsASmallDevice())
            {
                dictionary.MergedDictionaries.Add(SmallDevicesStyle.SharedInstance);
                return;
            }
            dictionary.MergedDictionaries.Add(GeneralDevicesStyle.SharedInstance);
        }


        static public bool IsASmallDevice()
        {
            var displayInfo = DeviceDisplay.MainDisplayInfo;

            double width = displayInfo.Width;
            double haight = displayInfo.Height;

            // For example, 720 by 1280 counts as small, while 1080 by 1920 does not.
            return width <= smallWightResolution && haight <= smallHeightResolution;
        }
    }
}
