/*
 * Search screen that hides the navigation bar, keeps iOS content in the safe area, focuses the
 * search bar after appearing and reports cleared text to its page model.
 */
using System;
using System.Threading.Tasks;
using Syncfusion.ListView.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Page = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;

namespace Lornefen
{
    public partial class DealerSearchPage : ContentPage
    {
        public DealerSearchPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            On<iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Waits 250 ms, then focuses on the main thread, since the continuation may run on a
            // worker thread.
            Task.Delay(250).ContinueWith(task =>
            {
                MainThread.BeginInvokeOnMainThread(() => { searchBar.Focus(); });
            });
        }

        void searchBar_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            // Only cleared text (null or empty) is passed on; other edits are ignored here.
            if (e.NewTextValue == null || e.NewTextValue == "")
            {
                if (BindingContext is DealerSearchPageModel viewModel) viewModel.OnSearch(e.NewTextValue);
            }
        }
    }
}
