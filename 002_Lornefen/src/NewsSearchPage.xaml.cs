/*
 * Code-behind for a full-screen search page: it hides the navigation bar, keeps content inside the
 * iOS safe area, focuses the search bar after appearing and passes cleared search text to its
 * NewsSearchPageModel.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsSearchPage : ContentPage
    {
        public NewsSearchPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            On<iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // ContinueWith runs off the UI thread, so Focus is marshalled back to the main thread
            // after the 250 ms wait.
            Task.Delay(250).ContinueWith(task => MainThread.BeginInvokeOnMainThread(() => searchBar.Focus()));
        }

        private void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only null or empty text reaches OnSearch, so non-empty typing does nothing here.
            if (e.NewTextValue is null || e.NewTextValue == "")
            {
                var model = BindingContext as NewsSearchPageModel;
                if (model != null)
                {
                    model.OnSearch(e.NewTextValue);
                }
            }
        }
    }
}
