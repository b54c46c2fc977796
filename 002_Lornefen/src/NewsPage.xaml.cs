using DataAccess.Models;
using Microsoft.AppCenter.Analytics;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    /// <summary>
    /// Page displaying market news articles.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsPage : ContentPage
    {
        #region Constructor

        public NewsPage()
        {
            InitializeComponent();

            // The page draws its own logo header and bottom navigation, so the navigation bar
            // would duplicate them.
            NavigationPage.SetHasNavigationBar(this, false);
            // Keeps the header row and bottom navigation clear of the iOS notch and home
            // indicator.
            On<iOS>().SetUseSafeArea(true);
        }
        #endregion

        #region Internals
        /// <summary>
        /// Scrolls the list view to a given blog item and centers it, without animation.
        /// </summary>
        internal void ScrollToItem(Blog clickedItem)
        {
            // The final true argument disables the scroll animation, so the list jumps straight to
            // the item.
            listView.ScrollTo(clickedItem, Syncfusion.ListView.XForms.ScrollToPosition.Center, true);
        }
        #endregion
    }
}
