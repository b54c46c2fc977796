/*
 * Filters a Syncfusion list of country items by search text and scrolls it to the first item whose
 * Chapter starts with a tapped letter. The text-changed handler saves the sending search bar in a
 * field, and the filter predicate reads that field later.
 */
using System;
using System.Linq;
using DataAccess.Models;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using SearchBar = Xamarin.Forms.SearchBar;
using Xamarin.Forms.Xaml;

namespace Lornefen {
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ByCountryPage : ContentPage {
        
        private SearchBar searchBar;
        
        public ByCountryPage() {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            On<iOS>().SetUseSafeArea(true);
        }
        
        private void OnFilterTextChanged(object sender, TextChangedEventArgs e) {
            searchBar = sender as SearchBar;
            if (listView.DataSource != null) {
                listView.DataSource.Filter = new Predicate<object>(FilterCountries);
                listView.DataSource.RefreshFilter();
            }
        }
        
        private bool FilterCountries(object obj) {
            // With no search bar captured yet, or no text, every item passes and the full list
            // shows.
            if (searchBar == null || searchBar.Text == null) {
                return true;
            }
            // Both sides are lowercased, so the match ignores case, e.g. "ger" matches "Germany".
            if ((obj as CountryItem).Chapter.ToLower().Contains(searchBar.Text.ToLower())) {
                return true;
            }
            return false;
        }
        
        private void SfListView_ItemTapped(object sender, Syncfusion.ListView.XForms.ItemTappedEventArgs e) {
            // The tapped item's data is read as a letter string, not a CountryItem.
            string letter = (string)e.ItemData;
            CountryItem item = ((ByCountryPageModel)BindingContext).CountryList
                .FirstOrDefault(t => t.Chapter.ToLower().StartsWith(letter.ToLower()));
            if (item != null) {
                // Puts the matching item at the top of the list, without animation.
                listView.ScrollTo(item, Syncfusion.ListView.XForms.ScrollToPosition.Start, false);
            }
        }
    }
}
