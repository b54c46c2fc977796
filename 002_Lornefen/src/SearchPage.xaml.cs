/*
 * Code-behind for a search screen that hides the navigation bar, keeps content inside the iOS safe
 * area, focuses the search bar shortly after appearing, and passes cleared search text to the
 * bound page model.
 */
using FreshMvvm;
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
    public partial class SearchPage : ContentPage
    {
        public SearchPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            On<iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The continuation after the 250 ms delay may run off the UI thread, so focusing is
            // marshalled back to the main thread.
            Task.Delay(250).ContinueWith(task =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    searchBar.Focus();
                });
            });
        }

        void searchBar_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only null or empty text is forwarded; if BindingContext is not a SearchPageModel,
            // nothing is called.
            if (e.NewTextValue == null || e.NewTextValue == "")
            {
                (BindingContext as SearchPageModel)?.OnSearch(e.NewTextValue);
            }
        }
    }
}
