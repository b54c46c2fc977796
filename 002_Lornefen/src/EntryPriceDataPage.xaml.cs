namespace Lornefen
{
    using Newtonsoft.Json;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.Xaml;
    using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryPriceDataPage : ContentPage
    {
        #region Constructor

        /// <summary>
        /// constructor of the page
        /// </summary>
        public EntryPriceDataPage()
        {
            this.InitializeComponent();
            // The page draws no navigation bar of its own.
            NavigationPage.SetHasNavigationBar(this, false);
            // Only affects iOS; keeps content clear of the notch and home indicator.
            On<iOS>().SetUseSafeArea(true);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Scrolls to the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void ScollGalItem(object item)
        {
            // Centres the item without animation, so the gallery is already in place when shown.
            modalGallery.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Center, false);
        }

        /// <summary>
        /// Called when [disappearing].
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Hide the pop-over on leaving so it is not still open when the page shows again; runs
            // after the base call.
            Popover.IsVisible = false;
        }

        #endregion Methods
    }
}
