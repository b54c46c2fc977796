using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;


using Syncfusion.SfDataGrid.XForms;
using Lottie.Forms;
using Syncfusion.SfDataGrid.XForms.Renderers;
using Xamarin.Essentials;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        int _count = 0;

        public PriceGridPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Keeps the page's content inside the iOS safe area.
            On<iOS>().SetUseSafeArea(true);

        }



        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var p = BindingContext as PriceGridPageModel;
            if (p != null)
            {
                // The view model is handed the page's named controls directly, so this runs on
                // every binding-context change. A context that is not a PriceGridPageModel hands
                // over nothing.
                p._pricing_grid = _pricing_grid;
                p._cpg_radio = _cpg_radio;
                p._grey_radio = _grey_radio;
            }
        }

        async void search_TextChanged(System.Object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var p = BindingContext as PriceGridPageModel;
            if (p != null)
            {
                    // Only a null or empty search reloads the data, with the current source and
                    // filter. Typing non-empty text triggers nothing here.
                    if (e.NewTextValue == null || e.NewTextValue == "")
                    {
                        await p.onChangeData(p.IsGrey, p.IsCac, e.NewTextValue);
                    }
            }
        }

        async void onGreyCpgCheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            var p = BindingContext as PriceGridPageModel;
            if (p != null)
            {
                // The new checked state comes from the event; the other filter and the search text
                // come from the view model.
                await p.onChangeData(e.Value, p.IsCac, p.SearchText);
            }
        }

        async void onCacCheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            var p = BindingContext as PriceGridPageModel;
            if (p != null)
            {
                await p.onChangeData(p.IsGrey, e.Value, p.SearchText);
            }
        }

        void ScrollView_SizeChanged(System.Object sender, System.EventArgs e)
        {
            var P = BindingContext as PriceGridPageModel;
            if (P != null)
            {
                // The grid is redrawn only while a PriceGridPageModel is bound.
                _pricing_grid.Refresh();
            }
        }
    }

}
