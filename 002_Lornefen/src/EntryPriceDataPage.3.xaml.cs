/*
 * Builds the price-entry page from its compiled XAML and, on iOS only, enlarges its sub-pages by
 * 1.15, both as drawn and in requested layout size.
 */
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfDataGrid.XForms;

using Xamarin.Essentials;
using Syncfusion.XForms.PopupLayout;
using AutoMapper;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EntryPriceDataPage : ContentPage
    {
        public EntryPriceDataPage()
        {
            // Must run first, since it creates the named views changed below.
            InitializeComponent();

            // Other platforms keep the sizes set in XAML.
            if (Device.RuntimePlatform == Device.iOS)
            {
                // Scale changes only how a view is drawn, not its layout size, so each grid's size
                // requests grow by the same 1.15; 400 becomes 460.
                masterPage.Scale = 1.15f;
                masterPageGrid.WidthRequest *= 1.15f;
                masterPageGrid.HeightRequest *= 1.15f;

                beforeMasterPage.Scale = 1.15f;
                beforeMasterPageGrid.WidthRequest *= 1.15f;
                beforeMasterPageGrid.HeightRequest *= 1.15f;

                displayPage.Scale = 1.15f;
                displayPageGrid.WidthRequest *= 1.15f;
                displayPageGrid.HeightRequest *= 1.15f;

                priceDataPage.Scale = 1.15f;
                priceDataPageGrid.WidthRequest *= 1.15f;
                priceDataPageGrid.HeightRequest *= 1.15f;

                priceDataPage2.Scale = 1.15f;
                priceDataPage2Grid.WidthRequest *= 1.15f;
                priceDataPage2Grid.HeightRequest *= 1.15f;

                priceDataPage3.Scale = 1.15f;
                priceDataPage3Grid.WidthRequest *= 1.15f;
                priceDataPage3Grid.HeightRequest *= 1.15f;

                confirmationEntryPage.Scale = 1.15f;
                confirmationEntryPageGrid.WidthRequest *= 1.15f;
                confirmationEntryPageGrid.HeightRequest *= 1.15f;

                savedEntryPage.Scale = 1.15f;
                savedEntryPageGrid.WidthRequest *= 1.15f;
                savedEntryPageGrid.HeightRequest *= 1.15f;
                // Called after the eight grids have been resized and before allEntryPage is
                // scaled.
                UpdateModalHeight();

                // Unlike the others, allEntryPage is scaled without a matching grid resize.
                allEntryPage.Scale = 1.15f;
            }
        }

        // iPhone Landscape Mode Bool
        public bool iPhoneLandscapeMode = false;
    }
}
