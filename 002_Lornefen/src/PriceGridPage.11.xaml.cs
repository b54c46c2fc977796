using DataAccess;
using DataAccess.Models;
using FreshMvvm;
using Newtonsoft.Json;
using Syncfusion.SfDataGrid.XForms;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages\\PriceGridPage.xaml")]
    public partial class PriceGridPage : ContentPage
    {
        #region Field


        private Color _lightColor = Color.FromHex("#ECE9FF");
        private Color _darkColor = Color.FromHex("#DCD7FF");
        private Color _whiteColor = Color.FromHex("#FFFFFF");


        private BuyingPriceGridViewModel vm;

        private double _sectionWidth;

        #endregion

        public PriceGridPage()
        {
            InitializeComponent();
            vm = FreshPageModelResolver.ResolvePageModel<BuyingPriceGridViewModel>();
            BindingContext = vm;
            DataGrid.PropertyChanged += DataGrid_PropertyChanged;
            // The first load uses GoldBullion with no item given.
            vm.FetchPricingGridData(LornefenLibrary.LornefenTypes.GoldBullion);
        }

        private void DataGrid_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This runs on every IsVisible change, whether the grid is shown or hidden, and brings
            // column index 4 (the fifth column) into view.
            if (e.PropertyName == "IsVisible")
            {
                // Detach while scrolling so that property changes raised by the scroll itself do
                // not re-enter this handler, then reattach.
                DataGrid.PropertyChanged -= DataGrid_PropertyChanged;
                DataGrid.ScrollToColumnIndex(4);
                DataGrid.PropertyChanged += DataGrid_PropertyChanged;
            }
        }

        #region Templates


        #endregion

        #region Events
        void OnSelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            bool updateControl = false;
            if (vm.SelectedRecord != null)
            {
                try
                {
                    // Indexing throws when either list is empty, for example on a first selection
                    // with nothing removed, which sends control to the catch branch.
                    PriceForSeries record = (PriceForSeries)e.AddedItems[0];
                    PriceForSeries oldRecord = (PriceForSeries)e.RemovedItems[0];
                    // When both an added and a removed record exist, this always scrolls, without
                    // comparing Item or Year.
                    vm.ScrollToTop();
                    updateControl = true;
                }

                catch
                {
                    PriceForSeries record = (PriceForSeries)e.AddedItems[0];

                    // If nothing was removed, the inner catch keeps this placeholder, and the
                    // checks below scroll only when its Item or Year is non-null and differs.
                    PriceForSeries oldRecord = new PriceForSeries();

                    try { oldRecord = (PriceForSeries)e.RemovedItems[0]; } catch { }

                    if (oldRecord.Item != null && oldRecord.Item != record.Item)
                    {
                        // If the selection is from the Grid and the item selected has a different name than the previous selection 
                        // then lets scroll the grid to the top, because they chose a new item
                        vm.ScrollToTop();
                        updateControl = true;
                    }
                    else if (oldRecord.Year != null && oldRecord.Year != record.Year)
                    {
                        // If the selection is from the Grid and the item selected has a different year than the previous selection 
                        // then lets scroll the grid to the top, because they chose a new item
                        vm.ScrollToTop();
                        updateControl = true;
                    }
                }
            }
        }

        #endregion


        private void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker p = (Picker)sender;

            // Only LorneFenPriceItem selections reset the view model and trigger a new fetch.
            if (p.SelectedItem != null && p.SelectedItem is LorneFenPriceItem item)
            {
                vm.NoImageText = "";
                vm.ItemType = item.ItemType;
                vm.Year = item.Year;
                vm.Item = item.Item;
                vm.FetchPricingGridData(LornefenLibrary.LornefenTypes.GoldBullion, item.Item);

            }
        }
    }
}
