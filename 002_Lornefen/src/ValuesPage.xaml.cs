/*
 * Runs the model's OnViewAppeared only after the page has both appeared and had its grid sized.
 * OnAppearing sets Appeared, Grid_SizeChanged sets PageReady, and whichever runs second makes the
 * call. Both flags raise PropertyChanged only when their value changes. The page also hides the
 * navigation bar, uses the iOS safe area, and keeps the collect row as tall as the list.
 */
using Lornefen.Controls;
using Lornefen.Models;
using Syncfusion.ListView.XForms;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValuesPage : ContentPage
    {
        private bool appeared;
        private bool pageReady;

        public bool Appeared
        {
            get { return appeared; }
            private set
            {
                if (appeared == value) return;
                appeared = value;
                OnPropertyChanged(nameof(Appeared));
            }
        }

        public bool PageReady
        {
            get { return pageReady; }
            private set
            {
                if (pageReady == value) return;
                pageReady = value;
                OnPropertyChanged(nameof(PageReady));
            }
        }

        public ValuesPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        internal void DataLoaded()
        {
            // Switches MainList to measuring every item once data has loaded.
            MainList.ItemSizingStrategy = ItemSizingStrategy.MeasureAllItems;
        }

        public void ScrollToCatalogItem(CatalogItem item)
        {
            listView.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Center, false);
        }

        private void listView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is matched ignoring case. Only heights strictly between 50 and 800
            // are copied, so a height of 300 sets the row to 300, while 900 or 40 leaves it
            // unchanged.
            if (e.PropertyName.ToLower() == "height")
            {
                var h = ((SfListView)sender).Height;
                if (h > 50 && h < 800) collectContainer.Height = new GridLength(h);
            }
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            Appeared = true;
            if (PageReady && BindingContext != null)
            {
                // Appeared is cleared before the await so that a later size change does not call
                // OnViewAppeared again until the page reappears.
                Appeared = false;
                await ((ValuesPageModel)BindingContext).OnViewAppeared();
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Appeared = false;
        }

        private async void Grid_SizeChanged(object sender, EventArgs e)
        {
            // PageReady is never reset, so after the first sizing each appearance makes the call
            // directly from OnAppearing.
            PageReady = true;
            if (Appeared && BindingContext != null)
            {
                Appeared = false;
                await ((ValuesPageModel)BindingContext).OnViewAppeared();
            }
        }
    }
}
