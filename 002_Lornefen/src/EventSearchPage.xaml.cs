/*
 * Shows the search page without a navigation bar and inside the iOS safe area, focuses the search
 * bar shortly after it appears, and tells its page model when the search text is cleared.
 */
using System.Threading.Tasks;
using Lornefen.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventSearchPage : ContentPage
    {

        public EventSearchPage()
        {
            InitializeComponent();
            
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            On<iOS>().SetUseSafeArea(true);
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The continuation may run off the UI thread, so focusing is marshalled back to the
            // main thread after the 250 ms wait.
            Task.Delay(250).ContinueWith(task =>
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    searchBar.Focus();
                });
            });
        }

        void searchBar_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Only clearing the text reaches the model, passing null or "" through; typed text
            // does nothing here, nor does any binding context other than EventSearchPageModel.
            if (e.NewTextValue == null || e.NewTextValue == "")
            {
                if (this.BindingContext is EventSearchPageModel page)
                    page.OnSearch(e.NewTextValue);
            }

        }
    }
}
