/*
 * Sets up the price grid page: the constructor builds the view model, then themes and sizes grid
 * settings from the device display, and OnAppearing loads the view model and applies a default
 * currency change on first appearance only.
 */
using System;
using DataAccess;
using DataAccess.Models;
using Lornefen.Controls;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Lornefen
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceGridPage : ContentPage
    {
        public PriceGridPage ()
        {
            InitializeComponent ();

            // Must precede Init, which reads the view model's sheet type and coin series.
            ViewModel = new PriceGridViewModel (this);
            Init ();
        }

        double basewidth = 375;
        double widthRatio = 1;
        private void Init ()
        {
            // Screen width in density-independent units over the 375 base, for example 1080 pixels
            // at density 3 gives 360/375 = 0.96.
            widthRatio = Math.Floor (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density) / basewidth;

            NonCurrencySettingsTarget = PriceGridSettings.Init (ViewModel.SheetType, (int) Math.Floor (DeviceDisplay.MainDisplayInfo.Width), widthRatio, DataGridTheme.OliveRedDark);
            FilterSettingsTarget = NonCurrencySettingsTarget.Copy ();

            BackgroundColor = DataGridTheme.OliveRedDark.BackgroundLight;
            NavigationPage.SetTitleView (this, new TitleLabel (ViewModel.CoinSeries.Description, basewidth, widthRatio));

            CurrencyHeader.CurrencyTypeChanged += CurrencyHeader_CurrencyTypeChanged;
            CurrencyHeader.HeaderComponentChanged += CurrencyHeader_HeaderComponentChanged;
        }

        protected override void OnAppearing ()
        {
            ViewModel.Loaded ();
            ViewModel.TitleHeight = Height;
            StorePrices.SizeAllocated (Width, Height);

            if (!ViewModel.HasLoaded) {
                // HasLoaded is set right after, so later appearances skip this default currency
                // change.
                CurrencyHeader_CurrencyTypeChanged (null, new GradeCurrency ());
                ViewModel.HasLoaded = true;
            }
        }

    }
}
